/*
 * Keeps an array of device entries (cajas) in step with devices on the network and edits the
 * project that holds them. Refresh_NETV1 and Refresh_NETV2 are each called for one entry per tick.
 * They move that entry's Connect, Sync and identification counters through their states, send
 * driver commands when timers or counters fall due, and copy the driver's status into the entry.
 * Set_Model and the Modelo_* lookups fill an entry from the modelos table. The remaining methods
 * add entries, bind them to detected addresses, move or snap them on the grid, and close every
 * driver on shutdown.
 */
using System;
using Jalvodor;

namespace DSP_Studio
{
	public partial class Cajas
	{
		/// <summary>
		/// One tick for entry _hid on the "NET" driver. Nothing runs unless Drv_NET exists and
		/// Driver is "NET", so once the timeout below nulls the driver, later calls skip the entry
		/// until a new driver is assigned.
		/// </summary>
		public void Refresh_NETV1(int _hid)
		{
			_logEthernet.Log("Refresh_NET1 :" + _hid);

			if ((cajas [_hid].Drv_NET != null) && (cajas [_hid].Driver=="NET"))
			{
				Int64 _hora_actual = CommonTools.EncodeDateInt (DateTime.Now);//hora en formato numero

				// Connect is raised to 1 here but is only lowered by the inactivity timeout below.
				if (cajas[_hid].Drv_NET.Activa) cajas [_hid].Connect = 1;
				// If more than 30 (in the units EncodeDateDifInt returns) have passed since
				// UltimaActividad, the driver is closed and dropped. UltimaActividad is reset to
				// now, and the method returns before any command is sent.
				if (CommonTools.EncodeDateDifInt(_hora_actual,cajas[_hid].UltimaActividad) > 30)
				{
					cajas[_hid].Drv_NET.Activa = false;
					cajas [_hid].Connect = 0;
					cajas[_hid].UltimaActividad  = _hora_actual;
					cajas[_hid].Drv_NET.Close();
					cajas [_hid].Drv_NET = null;
					return;
				}
				// Actividad counts ticks down. With Actividad 2, the first pass leaves 1 and the
				// next leaves 0, which sends STATUS and resets it to 2. So STATUS goes out every
				// second tick unless Suspend is set.
				cajas [_hid].Actividad--;

				if ((cajas [_hid].Actividad <= 0) && (!cajas [_hid].Suspend))
				{
					cajas [_hid].Drv_NET.Command (Command_DSP.STATUS);
					cajas [_hid].Actividad = 2;
				}

				if (cajas [_hid].Connect == 1)
				{
					// Identification states run 0 (not started), 1 (in progress), 2 (done) and 3
					// (closed). Each block starts a step only while Itentificando is false and
					// then sets it, so at most one step moves from 0 to 1 per pass, in the order
					// model, firmware, memories, operands.
					if ((cajas [_hid].ModeloIdentificado == 0) && (!cajas [_hid].Itentificando))
					{
						cajas [_hid].Itentificando = true;
						// Seeds the driver's retry state (start time and three tries) that the
						// Control_* read routines work against.
						cajas [_hid].Drv_NET.MemListTimeout = _hora_actual;
						cajas [_hid].Drv_NET.MemListTry = 3;
						cajas [_hid].ModeloIdentificado = 1;
					}

					if ((cajas [_hid].FirmwareIdentificado == 0) && (!cajas [_hid].Itentificando))
					{
						cajas [_hid].Itentificando = true;
						cajas [_hid].Drv_NET.MemListTimeout = _hora_actual;
						cajas [_hid].Drv_NET.MemListTry = 3;
						cajas [_hid].FirmwareIdentificado = 1;
					}

					if ((cajas [_hid].MemoriasIdentificadas == 0) && (!cajas [_hid].Itentificando))
					{
						cajas [_hid].Itentificando = true;
						cajas [_hid].MemoriasIdentificadas = 1;
					}

					if ((cajas [_hid].OperandosIdentificados == 0) && (!cajas [_hid].Itentificando))
					{
						cajas [_hid].Itentificando = true;

						cajas [_hid].OperandosIdentificados = 1;

						// Sets up an operand read over every user memory, positions 0 up to
						// Memorias.Length, with MemList set to 2.
						cajas [_hid].Drv_NET.MemListPos = 0;

						cajas [_hid].Drv_NET.MemListPosTop = cajas [_hid].Memorias.Length;

						cajas [_hid].Drv_NET.MemList = 2;
					}

					// Every step whose state is 1 is serviced on each pass. This can be more than
					// one step when an entry was created with firmware and model already at 1.
					if (cajas [_hid].Itentificando)
					{
						if (cajas [_hid].FirmwareIdentificado == 1)
						{
						  Control_Version_Read(_hid);
						}
						if (cajas [_hid].ModeloIdentificado == 1)
						{
						  Control_Modelo_Read(_hid);
						}
						if (cajas [_hid].MemoriasIdentificadas == 1)
						{
						  Control_MemList(_hid);
						}
						if (cajas [_hid].OperandosIdentificados == 1)
						{
						  Control_OperandRead(_hid);
						}
					}

					// The Force* flags are not cleared here, so each command is sent again on
					// every connected pass while its flag stays set.
					if (cajas [_hid].ForceMuteCommand)
					{
						if (cajas [_hid].ForceMute)
						{
							cajas [_hid].Drv_NET.Command (Command_DSP.MUTE_ON);
						}
						else
						{
							cajas [_hid].Drv_NET.Command (Command_DSP.MUTE_OFF);
						}
					}

					if (cajas [_hid].ForceMemoryCommand)
					{
						cajas [_hid].Drv_NET.Command (Command_DSP.MEM_LOAD, cajas [_hid].ForceMemory);
					}

					if (cajas [_hid].ForceSBCommand)
					{
						if (cajas [_hid].ForceSB)
						{
							cajas [_hid].Drv_NET.Command (Command_DSP.STANDBY_ON);
						}
						else
						{
							cajas [_hid].Drv_NET.Command (Command_DSP.STANDBY_OFF);
						}
					}

					if (cajas [_hid].ForceMLCommand)
					{
						cajas [_hid].Drv_NET.Command (cajas [_hid].ForceML);
					}

					Control_SyncEdit(_hid);
				}

				// This block runs only while Sync is 0 and ends by setting Sync to 1, so it runs
				// once for each time Sync is reset. Nothing in this file sets any identification
				// state to 2; a state at 2 is closed to 3 here, and Itentificando is cleared so
				// the next step can start.
				if (cajas [_hid].Sync == 0)
				{
					if (cajas [_hid].FirmwareIdentificado == 2)
					{
						cajas [_hid].Itentificando = false;
						cajas [_hid].FirmwareIdentificado = 3;
					}

					if (cajas [_hid].ModeloIdentificado == 2)
					{
						cajas [_hid].Itentificando = false;
						cajas [_hid].ModeloIdentificado = 3;
					}

					if (cajas [_hid].MemoriasIdentificadas == 2)
					{
						cajas [_hid].Itentificando = false;
						cajas [_hid].MemoriasIdentificadas = 3;
					}

					// Finishing the operand step marks the memories as read, syncs them, and runs
					// Check_Correcto_Load, in that order.
					if (cajas [_hid].OperandosIdentificados == 2)
					{
						cajas [_hid].Itentificando = false;
						cajas [_hid].MemoriasLeidas = true;
						Memorias_Sincronizar(_hid, _hid);
						cajas [_hid].OperandosIdentificados = 3;
						Check_Correcto_Load ();
					}

					cajas [_hid].Update = true;
					cajas [_hid].Sync = 1;
					// The top five bits of Status are flags: 32768 mute, 16384 standby, 8192
					// protect, 4096 signal over, 2048 signal. For example, Status 49152 gives Mute
					// 1 and Standby 1, with the other three flags 0.
					cajas [_hid].Mute = ((cajas [_hid].Drv_NET.Status & 32768) == 32768) ? 1 : 0;
					cajas [_hid].Standby = ((cajas [_hid].Drv_NET.Status & 16384) == 16384) ? 1 : 0;
					cajas [_hid].Protect = ((cajas [_hid].Drv_NET.Status & 8192) == 8192) ? 1 : 0;
					cajas [_hid].SignalOver = ((cajas [_hid].Drv_NET.Status & 4096) == 4096) ? 1 : 0;
					cajas [_hid].Signal = ((cajas [_hid].Drv_NET.Status & 2048) == 2048) ? 1 : 0;

					// Three 3-bit level fields: bits 8–10, 4–6 and 0–2. For example, Status 1315
					// (0x523) gives dB1 5, dB2 2 and dB3 3.
					cajas [_hid].dB1 = (cajas [_hid].Drv_NET.Status & 1792) >> 8;
					cajas [_hid].dB2 = (cajas [_hid].Drv_NET.Status & 112) >> 4;
					cajas [_hid].dB3 = (cajas [_hid].Drv_NET.Status & 7);

					// Scales a 0–255 reading to 0–100; for example, 255 gives 100.
					cajas [_hid].Temperature = cajas [_hid].Drv_NET.Temp*100/255;
				}
			}
		}

		/// <summary>
		/// One tick for a "NET2" entry. Only Drv_NETV2 being non-null is checked, not Driver.
		/// Connect moves 0 → -2 (Connect called) → -1 (waiting) → 1 (connected), and falls back to
		/// 0 from the socket checks.
		/// </summary>
		public void Refresh_NETV2(int _hid)
		{
			_logEthernet.Log("Refresh_NET2 :" + _hid);
			
			if (cajas [_hid].Drv_NETV2 != null)
			{
				Int64 _hora_actual = CommonTools.EncodeDateInt (DateTime.Now);//hora en formato numero

				// Actividad is decremented here but not read anywhere in this method.
				cajas [_hid].Actividad--;

				if ((cajas [_hid].Connect == 0) && (cajas [_hid].Drv_NETV2 != null))
				{
					// UdpConnect -1 marks that the UDP link is not yet confirmed; the UDP block
					// below turns it into 1 once the socket reports activity.
					cajas [_hid].Drv_NETV2.UdpConnect = -1;
					cajas [_hid].Connect = -2;
					cajas [_hid].Drv_NETV2.Connect();
				}

				// Once the socket is open but the driver is not yet Activa, RI is sent, all three
				// timers are armed, and the entry waits in state -1.
				if ((cajas [_hid].Connect == -2) && (cajas [_hid].Drv_NETV2 != null) && cajas [_hid].Drv_NETV2.Is_Open() && !cajas [_hid].Drv_NETV2.Activa)
				{
					cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (1000);
					cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (1000);
					cajas [_hid].PollGetTimer = System.DateTime.Now;
					cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.RI);
					cajas [_hid].Connect = -1;
				}

				// In state -1, STATUS is resent every 1000 ms while the driver is still not
				// Activa. Leaving -1 happens only in the Activa block below.
				if ((cajas [_hid].Connect == -1) && (System.DateTime.Now > cajas [_hid].PollTimer))
				{
					cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (1000);
					cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (1000);
					cajas [_hid].PollGetTimer = System.DateTime.Now;
					//Demanem info
					if (cajas [_hid].Drv_NETV2 != null && cajas [_hid].Drv_NETV2.Is_Open() && !cajas[_hid].Drv_NETV2.Activa)
					{
						cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.STATUS);						
					}
				}

				//Gestion del UDP
				if(cajas [_hid].Drv_NETV2.Activa)
				{
					// In UDP mode, a closed socket after a confirmed link drops Connect to 0. With
					// UdpConnect still -1, activity confirms the link and sets Connect to 1; no
					// activity sets Connect to 0, so Connect() is called again on the next pass.
					// The drop case sets UdpConnect to 0, not -1, so the check at 228 cannot also
					// fire on that same pass.
					if(cajas [_hid].Drv_NETV2.MODOUDP==1)
					{	
						//Si al poner modo UDP me dice que desconectado (ha saltado el boton de emergencia o ha perdido la conexion con el equipo)
						if(!cajas [_hid].Drv_NETV2.cSocket.IsOpen && cajas [_hid].Drv_NETV2.UdpConnect==1)
						{
							cajas [_hid].Drv_NETV2.cSocket.HiHaActivitat=0;
							cajas [_hid].Drv_NETV2.UdpConnect=0;
							cajas [_hid].Connect = 0;
						}
						// After a drop the next pass starts over at -2, where the unit stays offline
						// until it answers again.
						if(cajas [_hid].Drv_NETV2.cSocket.HiHaActivitat==0 && cajas [_hid].Drv_NETV2.UdpConnect==-1)
						{
							cajas [_hid].Connect = 0;
						}
						//Si tenemos activity y estaba mal puesto entonces pasamos a modo UDP
						if(cajas [_hid].Drv_NETV2.cSocket.HiHaActivitat==1 && cajas [_hid].Drv_NETV2.UdpConnect==-1)
						{
							cajas [_hid].Drv_NETV2.UdpConnect = 1;
							cajas [_hid].Connect = 1;
						}		
					}
					else
					{
						//Si no estamos en modo UDP pues pasa de udp todo.
						if(!cajas [_hid].Drv_NETV2.cSocket.IsOpen)	cajas [_hid].Connect = 0;
						else										cajas [_hid].Connect = 1;
					}
				}

				//Generem una peticio de memories
				if ((cajas [_hid].Connect == 1) && (cajas [_hid].MemoriasIdentificadas == 0) && (!cajas [_hid].Itentificando))
				{	
					cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (2000);
					cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (2000);
					cajas [_hid].PollGetTimer = System.DateTime.Now;
					if (cajas [_hid].NewModel == 1)
					{
						cajas [_hid].NewModel = 0;
						cajas [_hid].Presets = Modelo_Presets (cajas [_hid].Model);
					   	cajas [_hid].Tipo = Modelo_Tipo(cajas [_hid].Model);
			                cajas [_hid].Update = true;
			                Set_Model(_hid, cajas [_hid].Model);
					}
					
					cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.READ_MEMORIAS);
					cajas [_hid].Itentificando = true;
				}

				// While memories are still unidentified, READ_MEMORIAS is resent every 2000 ms.
				if ((cajas [_hid].MemoriasIdentificadas == 0) && (cajas [_hid].Itentificando) && (cajas [_hid].Connect == 1) && (System.DateTime.Now > cajas [_hid].PollTimer))
				{
					cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (2000);
					cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (2000);
					cajas [_hid].PollGetTimer = System.DateTime.Now;
					
					cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.READ_MEMORIAS);
				}

				// This method never sets MemoriasIdentificadas; once it reads 1 while Sync is 0,
				// the entry is finished and synced. PollTimer is set to now so the status poll
				// below is due at once.
				if ((cajas [_hid].Sync == 0) && (cajas [_hid].MemoriasIdentificadas == 1))
				{
					cajas [_hid].Itentificando = false;
					cajas [_hid].MemoriasLeidas = true;
					Memorias_Sincronizar(_hid, _hid);
					cajas [_hid].Update = true;
					cajas [_hid].Sync = 1;
					cajas [_hid].PollTimer = System.DateTime.Now;
					Check_Correcto_Load ();
					MemoriaEdit_Sincronizar(_hid);
				}
				else
				{
					// Unsynced entries show zeroed readings and Tilt "-" rather than whatever the
					// driver last held.
					if(cajas [_hid].Sync == 0)
					{
						cajas [_hid].Signal			=0;
						cajas [_hid].Temperature	=0;
						cajas [_hid].Output1		=0;
						cajas [_hid].Output2		=0;
						cajas [_hid].Output3		=0;
						cajas [_hid].Output4		=0;
						cajas [_hid].GainReduction1	=0;
						cajas [_hid].GainReduction2	=0;
						cajas [_hid].GainReduction3	=0;
						cajas [_hid].GainReduction4	=0;
						cajas [_hid].Temp1			=0;
						cajas [_hid].Temp2			=0;
						cajas [_hid].VAC			=0;
						cajas [_hid].Tilt			= "-";
						cajas [_hid].Dante_Source	=0;
						cajas [_hid].Dante_FlowStatus=0;
						cajas [_hid].Dante_DSP		=0;
						cajas [_hid].Dante_ALC		=0;
					}
					else
					{
						bool t = (cajas [_hid].Signal == cajas [_hid].Drv_NETV2.Signal);
						bool tt = (cajas [_hid].Temperature ==cajas [_hid].Drv_NETV2.Temp); //temperatura
							// While synced, every status field is copied from the driver on each
							// pass, whatever the poll timers say.
							cajas [_hid].Signal		   = cajas [_hid].Drv_NETV2.Signal ;
							cajas [_hid].Standby	   = cajas [_hid].Drv_NETV2.Standby;
							cajas [_hid].Mute		   = cajas [_hid].Drv_NETV2.Mute;
							cajas [_hid].Leds		   = cajas [_hid].Drv_NETV2.Leds;
							cajas [_hid].Eco		   = cajas [_hid].Drv_NETV2.Eco;
							cajas [_hid].SignalOver	   = cajas [_hid].Drv_NETV2.LedLimiter;
							cajas [_hid].LimiterLf	   = cajas [_hid].Drv_NETV2.LimiterLf;
							cajas [_hid].LimiterMf	   = cajas [_hid].Drv_NETV2.LimiterMf;
							cajas [_hid].LimiterHf	   = cajas [_hid].Drv_NETV2.LimiterHf;
							cajas [_hid].Temperature   = cajas [_hid].Drv_NETV2.Temp ;
							cajas [_hid].VAC		   = cajas [_hid].Drv_NETV2.VAC ;
							cajas [_hid].Tilt		   = cajas [_hid].Drv_NETV2.Tilt ;
							cajas [_hid].Temp1		   = cajas [_hid].Drv_NETV2.Temp1 ;
							cajas [_hid].Temp2		   = cajas [_hid].Drv_NETV2.Temp2 ;
							cajas [_hid].Output1	   = cajas [_hid].Drv_NETV2.Output1 ;
							cajas [_hid].Output2	   = cajas [_hid].Drv_NETV2.Output2 ;
							cajas [_hid].Output3	   = cajas [_hid].Drv_NETV2.Output3 ;
							cajas [_hid].Output4	   = cajas [_hid].Drv_NETV2.Output4 ;
							cajas [_hid].GainReduction1= cajas [_hid].Drv_NETV2.GainReduction1 ;
							cajas [_hid].GainReduction2= cajas [_hid].Drv_NETV2.GainReduction2 ;
							cajas [_hid].GainReduction3= cajas [_hid].Drv_NETV2.GainReduction3 ;
							cajas [_hid].GainReduction4= cajas [_hid].Drv_NETV2.GainReduction4 ;
							cajas [_hid].Dante_Source  = cajas [_hid].Drv_NETV2.Dante_Source;
							cajas [_hid].Dante_ALC	   = cajas [_hid].Drv_NETV2.Dante_ALC;
							cajas [_hid].Dante_FlowStatus  = cajas [_hid].Drv_NETV2.Dante_FlowStatus;
							cajas [_hid].Dante_DSP	   = cajas [_hid].Drv_NETV2.Dante_DSP;
							cajas [_hid].BasePreset	   = cajas [_hid].Drv_NETV2.BasePresetSeleccionat;
							cajas [_hid].MemoriaSeleccionada = cajas [_hid].Drv_NETV2.MemoriaSeleccionada;
						if (t || tt)
						{
							cajas [_hid].Update = true;
						}
					}
				}

				// When PollTimer is due, INFO (FastUpdate 1) or STATUS is sent unless ReadyUpdate
				// is nonzero, and the timer is re-armed for 100 or 500 ms. The return means the
				// update poll below is skipped on every pass that polls.
				if ((cajas [_hid].Sync == 1) && (cajas [_hid].Connect == 1) && (System.DateTime.Now > cajas [_hid].PollTimer))
				{
					{
						if(cajas[_hid].FastUpdate==1)
						{
							if(cajas [_hid].ReadyUpdate==0)
							{
								cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.INFO);
							}
							cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (100);
							return;
						}
						else
						{
							if(cajas [_hid].ReadyUpdate==0)	
							{
								cajas [_hid].Drv_NETV2.Command (Driver_NET2.Commands.STATUS);
							}
							cajas [_hid].PollTimer = System.DateTime.Now.AddMilliseconds (500);
							return;
						}
					}
				}


					// On passes that do not poll, the driver's variable update runs every 100 ms
					// in fast mode and every 250 ms otherwise.
					if ((cajas [_hid].Sync == 1) && (cajas [_hid].Connect == 1) && (DateTime.Now > cajas [_hid].PollUpdateTimer))
					{
						{
							if(cajas [_hid].FastUpdate==1)
							{
								cajas[_hid].Drv_NETV2.Vars_Update_Poll_Info();
								
								cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (100);
							}
							else
							{
								cajas[_hid].Drv_NETV2.Vars_Update_Poll();
								cajas [_hid].PollUpdateTimer = System.DateTime.Now.AddMilliseconds (250);
							}
						}
					}
			}
		}

		/// <summary>
		/// Closes the driver matching each entry's Driver string. Entries whose Hardware_ID is "0"
		/// are skipped.
		/// </summary>
		public void Cerrar()
		{
			for (int _i = 0; _i < cajas.Length; _i++)
			{
				if (cajas [_i].Hardware_ID != "0")
				{
					switch (cajas [_i].Driver)
					{
						case "NET":
							
							if ((cajas [_i].Drv_NET) != null)
							{
										cajas [_i].Drv_NET.Close ();
							}
							break;
						case "NET2":
							
							if ((cajas [_i].Drv_NETV2) != null)
							{
								cajas [_i].Drv_NETV2.Close ();
							}
							break;
						default:
							break;
					}
				}

				// This sits inside the loop: the first iteration closes and nulls V2_Control, and
				// later iterations find it null. With an empty cajas array it is not closed.
				if (V2_Control != null)
				{
					V2_Control.Close ();
					V2_Control = null;
				}
			}
		}

		/// <summary>
		/// A model id of "?" leaves the entry unchanged. Otherwise the first modelos entry whose Id
		/// matches is copied in, including Driver, and the loop stops. If no entry matches, nothing
		/// changes.
		/// </summary>
		public void Set_Model(int _caja, String _model)
		{
			if (_model != "?")
			{
				for (int _m = 0; _m < MAX_MODELOS; _m++)
				{
					if (modelos [_m].Id == _model)
					{
						cajas [_caja].Model = _model;
						cajas [_caja].Tipo = modelos [_m].Tipo;
						cajas [_caja].mSignal = modelos [_m].Signal;
						cajas [_caja].mSpeakerCheck = modelos [_m].SpeakerCheck;
						cajas [_caja].mTemperature = modelos [_m].Temperature;
						cajas [_caja].mTemperatureChanels = modelos [_m].TemperatureChanels;
						cajas [_caja].mStandBy = modelos [_m].StandBy;
						cajas [_caja].mMute = modelos [_m].Mute;
						cajas [_caja].mEco = 0;
						cajas [_caja].mChanels = modelos [_m].Chanels;
						cajas [_caja].mdBClip = modelos [_m].dBClip;
						cajas [_caja].mMemories = modelos [_m].Memories;
						cajas [_caja].mFQ = modelos [_m].FQ;
						cajas [_caja].Driver = modelos [_m].Driver;

						if (cajas [_caja].Driver == "NET2")
						{
							// For both drivers, every preset slot is first disabled, unprotected
							// and named by its index, for example "PRESET3". Each preset the model
							// enables then takes the same index, its Nombre, and protection.
							for (int _mp = 0; _mp < MAX_MEMORIAS; _mp++)
							{
								cajas [_caja].MemoriasPS [_mp].Enabled = false;
								cajas [_caja].MemoriasPS [_mp].Protect = false;
								cajas [_caja].MemoriasPS [_mp].Sets.Name = "PRESET" + (_mp);
							}

							for (int _mp = 0; _mp < modelos [_m].Presets.Length; _mp++)
							{
								if (modelos [_m].Presets [_mp].Enabled)
								{
									cajas [_caja].MemoriasPS [_mp].Enabled = modelos [_m].Presets [_mp].Enabled;
									cajas [_caja].MemoriasPS [_mp].Protect = true;
									cajas [_caja].MemoriasPS [_mp].Sets.Name = modelos [_m].Presets [_mp].Nombre;
								}
							}
						}

						if (cajas [_caja].Driver == "NET")
						{
							for (int _mp = 0; _mp < MAX_MEMORIAS; _mp++)
							{
								cajas [_caja].MemoriasPS [_mp].Enabled = false;
								cajas [_caja].MemoriasPS [_mp].Protect = false;
								cajas [_caja].MemoriasPS [_mp].Sets.Name = "PRESET" + (_mp);
							}

							for (int _mp = 0; _mp < modelos [_m].Presets.Length; _mp++)
							{
								if (modelos [_m].Presets [_mp].Enabled)
								{
									cajas [_caja].MemoriasPS [_mp].Enabled = modelos [_m].Presets [_mp].Enabled;
									cajas [_caja].MemoriasPS [_mp].Protect = true;
									cajas [_caja].MemoriasPS [_mp].Sets.Name = modelos [_m].Presets [_mp].Nombre;
								}
							}
						}
						break;
					}
				}
			}
		}



		// ------------------------------------------------------------------------------------------
		#region Modelos
		public int Modelos_Max
		{
			get { return MAX_MODELOS; }
		}
		/// <summary>
		/// Returns the icon of the exact Id match, or null if there is none. The "*" entry does not
		/// supply a fallback here.
		/// </summary>
		public System.Drawing.Bitmap Modelo_Image(String id)
		{
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == "*")
				{
					System.Drawing.Bitmap _Img = modelos [_m].Icono;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Icono;
				}
			}
			return null;
		}
		public String Modelo_Help(String id)
		{
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == id)
				{
					return modelos [_m].HtmlHelp;
				}
			}
			return null;
		}
		public String Modelo_PDF(String id)
		{
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Pdf;
				}
			}
			return null;
		}
		/// <summary>
		/// Falls back to the "*" default entry: an exact match returns at once. Otherwise the last
		/// "*" entry seen is used, or "" if there is none. The same pattern is used by Modelo_Dante
		/// and the three back-image lookups, which fall back to 0 or null.
		/// </summary>
		public String Modelo_Driver(String id)
		{
			String _val = "";
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				// Cargar el modelo por defecto
				if (modelos [_m].Id == "*")
				{
					_val = modelos [_m].Driver;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Driver;
				}
			}
			return _val;
		}

		public Int32 Modelo_Dante(String id)
		{
			Int32 _val = 0;
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				// Cargar el modelo por defecto
				if (modelos [_m].Id == "*")
				{
					_val = modelos [_m].Dante;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Dante;
				}
			}
			return _val;
		}
		public System.Drawing.Bitmap Modelo_Image_Back_Offline(String id)
		{
			System.Drawing.Bitmap _Img = null;
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == "*")
				{
					_Img = modelos [_m].Icono_Back;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Icono_Back;
				}
			}
			return _Img;
		}
		public System.Drawing.Bitmap Modelo_Image_Back_Select(String id)
		{
			System.Drawing.Bitmap _Img = null;
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == "*")
				{
					_Img = modelos [_m].Icono_Select;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Icono_Select;
				}
			}
			return _Img;
		}
		public System.Drawing.Bitmap Modelo_Image_Back_Focus(String id)
		{
			System.Drawing.Bitmap _Img = null;
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == "*")
				{
					_Img = modelos [_m].Icono_Focus;
				}
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Icono_Focus;
				}
			}
			return _Img;
		}



		/// <summary>
		/// "?" is returned for an unknown id. Add_In_Project and Add_Detect_In_Project test for "?"
		/// to fall back to the raw id as the name.
		/// </summary>
		public String Modelo_Nombre(String id)
		{
			String _val = "?";
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Nombre;
				}
			}
			return _val;
		}
		public Int32 Modelo_Tipo(String id)
		{
			Int32 _val = 0;
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Tipo;
				}
			}
			return _val;
		}
		public Memoria_Preset[] Modelo_Presets(String id)
		{
			for (int _m = 0; _m < MAX_MODELOS; _m++)
			{
				if (modelos [_m].Id == id)
				{
					return modelos [_m].Presets;
				}
			}
			return null;
		}
		#endregion

		// ------------------------------------------------------------------------------------------
		#region Memorias
		public void Seleccionar_Memoria_Cajas(Int32 _mem)
		{
			Int32[] _mCajas = Selected(true, false);
			int _mm = cajas [Focus].MemoriaSelect;

			if ((_mm & 128) == 128)
			{
				_mm = _mm & 31;
				cajas [Focus].Editant = false;
				cajas [Focus].MemoriaEdit.Sets = (SetsEQ)cajas [Focus].Memorias [_mm].Sets.Clone ();
			}
			else
			{
				_mm = _mm & 31;
				cajas [Focus].Editant = false;
				cajas [Focus].MemoriaEdit.Sets = (SetsEQ)cajas [Focus].MemoriasPS [_mm].Sets.Clone ();
			}

			Int32 _mm2 = cajas [Focus].MemoriaSelect;
			// The loop starts at index 1, so the first element Selected returns is never written.
			// Each other selected entry gets its own clone, so later edits do not share one
			// object. Bit 64 of the focused selection also clears Editant on them.
			for (int _i = 1; _i < _mCajas.Length; _i++)
			{
				if (_mCajas [_i] != Focus)
				{
					cajas [_mCajas [_i]].MemoriaEdit.Sets = (SetsEQ)cajas [Focus].MemoriaEdit.Sets.Clone ();
					if ((_mm2 & 64) == 64) //MEM edit? copiem
					{
						cajas [_mCajas [_i]].Editant = false;
					}
				}
			}
		}
		#endregion

		public void Update_Cajas()
		{
			for (int _hid = 0; _hid < MAX_CAJAS; _hid++)
			{
				// Pos -1 marks a free slot. Only placed entries on the current Tab are flagged for
				// redraw.
				if (cajas [_hid].Pos != -1 && cajas [_hid].Tab == Tab)
				{
					cajas [_hid].Update = true;
				}
			}
		}

		public Boolean Modificado()
		{
			for (Int32 _i = 0; _i < MAX_CAJAS; _i++)
			{
				if (cajas [_i].Pos != -1 && cajas [_i].Modificado) return true;
			}
			return false;
		}

		public void Moure_Caixes(Int32 dx, Int32 dy)
		{
			for (Int32 _i = 0; _i < MAX_CAJAS; _i++)
			{
				if (cajas [_i].Pos >= 0 && cajas [_i].Select == 1)
				{
					cajas [_i].X += dx;
					cajas [_i].Y += dy;
				}
			}
		}
		public void Grid_Caixes()
		{
			for (Int32 _i = 0; _i < MAX_CAJAS; _i++)
			{
				if (cajas [_i].Pos >= 0 && cajas [_i].Select == 1)
				{
					// Snaps to the nearest multiple of config.Grid, with halves rounding down.
					// With Grid 10, X 27 becomes 30 and X 25 becomes 20. Integer division
					// truncates toward zero, so -27 becomes -20. A Grid of 0 throws
					// DivideByZeroException.
					Int32 _x = cajas [_i].X / config.Grid * config.Grid;
					if (cajas [_i].X - (cajas [_i].X / config.Grid * config.Grid) > (config.Grid / 2)) _x += config.Grid;
					cajas [_i].X = _x;

					_x = cajas [_i].Y / config.Grid * config.Grid;
					if (cajas [_i].Y - (cajas [_i].Y / config.Grid * config.Grid) > (config.Grid / 2)) _x += config.Grid;
					cajas [_i].Y = _x;
				}
			}
		}

		#region Afegir_Caixes
		/// <summary>
		/// Claims the first free slot by setting Pos to its own index and returns that index, or -1
		/// when every slot is taken.
		/// </summary>
		public Int32 New()
		{
			Int32 _n = -1;
			for (Int32 _i = 0; _i < MAX_CAJAS; _i++)
			{
				if (cajas [_i].Pos == -1)
				{
					_n = _i;
					break;
				}
			}
			if (_n >= 0) cajas [_n].Pos = _n;

			return _n;
		}

		/// <summary>
		/// If New returns -1, the indexing below throws IndexOutOfRangeException. The entry is
		/// placed far off-screen at -100000, all identification states start at 0, and the method
		/// always returns true.
		/// </summary>
		public Boolean Add_In_Project(String _id, String _bid, String _tab)
		{
			Int32 _n = New();

			cajas [_n].X = -100000;
			cajas [_n].Y = -100000;

			cajas [_n].Presets = Modelo_Presets (_id);

			cajas [_n].Name = Modelo_Nombre (_id);
			if (cajas [_n].Name == "?") cajas [_n].Name = _id;

			cajas [_n].Model = _id;
			cajas [_n].Tipo = Modelo_Tipo (_id);
			cajas [_n].Driver = Modelo_Driver (_id);
			cajas [_n].Dante = Modelo_Dante (_id);

			// MX is 122 for the "NET" driver and 170 for any other driver.
			if (cajas [_n].Driver == "NET")
			{
				cajas [_n].MX = 122;
			}
			else
			{
				cajas [_n].MX = 170;
			}

			cajas [_n].Hardware_ID = _bid;
			cajas [_n].Update = true; // Forçarem a actualitzar
			cajas [_n].Connect = 0;

			cajas [_n].FirmwareIdentificado = 0;
			cajas [_n].ModeloIdentificado = 0;
			cajas [_n].MemoriasIdentificadas = 0;
			cajas [_n].OperandosIdentificados = 0;
			cajas [_n].Itentificando = false;
			cajas [_n].MemoriasSync = false;
			if (_id != "?") Set_Model(_n, _id);
			cajas [_n].Pos = _n;

			if (String.IsNullOrEmpty (_tab)) _tab = "Desktop";
			cajas [_n].Tab = _tab;

			return true;
		}
		/// <summary>
		/// Refuses an IP that has a detected entry with Accesible 0. Otherwise a new project entry
		/// is built from the detection data.
		/// </summary>
		public Boolean Add_Detect_In_Project(String _ip, String _id, String _tab, String _sn = null, String _ver = null, String _mac = null, String _verp = null)
		{
			for (Int32 _d = 0; _d < cajasDetect.Length; _d++)
			{
				if (cajasDetect [_d].Hardware_ID == _ip && cajasDetect [_d].Accesible == 0)
				{
					return false;
				}
			}
			
			Int32 _n = New ();

			cajas [_n].X = -100000;
			cajas [_n].Y = -100000;

			cajas [_n].Presets = Modelo_Presets (_id);

			cajas [_n].Name = Modelo_Nombre (_id);
			if (cajas [_n].Name == "?") cajas [_n].Name = _id;

			cajas [_n].Tipo = Modelo_Tipo (_id);
			cajas [_n].Driver = Modelo_Driver (_id);
			cajas [_n].Dante = Modelo_Dante (_id);

			// "NET" entries start firmware and model at 0 so Refresh_NETV1 identifies them. Other
			// drivers start both at 1.
			if (cajas [_n].Driver == "NET")
			{
				cajas [_n].MX = 122;
				cajas [_n].FirmwareIdentificado = 0;
				cajas [_n].ModeloIdentificado = 0;
			}
			else
			{
				cajas [_n].FirmwareIdentificado = 1;
				cajas [_n].ModeloIdentificado = 1;
				cajas [_n].MX = 170;
			}
			cajas [_n].Model = _id;
			cajas [_n].SN = _sn;
			cajas [_n].MAC = _mac;

			cajas [_n].Hardware_ID = _ip;

			cajas [_n].Update = true; // Forçarem a actualitzar
			cajas [_n].Connect = 0;

			cajas [_n].FirmwareVersion = _ver;
			cajas [_n].ProcVersion = _verp;

			cajas [_n].MemoriasIdentificadas = 0;
			cajas [_n].OperandosIdentificados = 0;
			cajas [_n].Itentificando = false;
			cajas [_n].MemoriasSync = false;
			cajas [_n].Drv_NET = null;
			cajas [_n].Drv_NETV2 = null;
			cajas [_n].Modificado=false;
			// Called without the "?" check; Set_Model ignores "?" itself.
			Set_Model (_n, _id);
			cajas [_n].Pos = _n;

			if (String.IsNullOrEmpty (_tab)) _tab = "Desktop";
			cajas [_n].Tab = _tab;

			// Every detection entry for this IP is released: its driver is closed and dropped, and
			// Hardware_ID is set to "0".
			for (Int32 _d = 0; _d < cajasDetect.Length; _d++)
			{
				if (cajasDetect [_d].Hardware_ID == _ip)
				{
					if (cajasDetect [_d].Drv_NET != null) cajasDetect [_d].Drv_NET.Close ();
					cajasDetect [_d].Drv_NET = null;
					cajasDetect [_d].Hardware_ID = "0";
				}
			}

			return true;
		}
		/// <summary>
		/// Re-identifies an existing slot _n in place. Position, Name, Hardware_ID and drivers are
		/// kept, while memories and operands restart at 0. Set_Model may overwrite Driver.
		/// </summary>
		public Boolean Reconnect_Detect(Int32 _n, String _id, String _sn = null, String _ver = null, String _mac = null)
		{
			cajas [_n].Presets = Modelo_Presets (_id);

			cajas [_n].Tipo = Modelo_Tipo (_id);
			cajas [_n].Model = _id;
			cajas [_n].MAC = _mac;
			cajas [_n].SN = _sn;

			cajas [_n].Update = true; // Forçarem a actualitzar
			cajas [_n].Connect = 0;
			cajas [_n].FirmwareIdentificado = 1;

			cajas [_n].FirmwareVersion = _ver;
			cajas [_n].ModeloIdentificado = 1;
			cajas [_n].MemoriasIdentificadas = 0;
			cajas [_n].OperandosIdentificados = 0;
			cajas [_n].Itentificando = false;
			cajas [_n].MemoriasSync = false;
			cajas [_n].Modificado=false;
			Set_Model (_n, _id);

			return true;
		}
		
		
		/// <summary>
		/// Binds a detected IP to an existing slot and resets all identification states to 0.
		/// Drv_NET is dropped without Close, while Drv_NETV2 is left as it is. Modificado is set so
		/// Modificado() reports the project as changed.
		/// </summary>
		public Boolean Assign_Detect_In_Project(Int32 _pos, String _ip)
		{
			cajas [_pos].Hardware_ID = _ip;

			cajas [_pos].Update = true; // Forçarem a actualitzar
			cajas [_pos].Connect = 0;

			cajas [_pos].FirmwareIdentificado = 0;
			cajas [_pos].ModeloIdentificado = 0;
			cajas [_pos].MemoriasIdentificadas = 0;
			cajas [_pos].OperandosIdentificados = 0;
			cajas [_pos].Itentificando = false;
			cajas [_pos].MemoriasSync = false;
			cajas [_pos].Drv_NET = null;

			cajas [_pos].Pos = _pos;
			cajas [_pos].Modificado = true;

			for (Int32 _d = 0; _d < cajasDetect.Length; _d++)
			{
				if (cajasDetect [_d].Hardware_ID == _ip)
				{
					if (cajasDetect [_d].Drv_NET != null) cajasDetect [_d].Drv_NET.Close ();
					cajasDetect [_d].Drv_NET = null;
					cajasDetect [_d].Hardware_ID = "0";
					cajasDetect [_d].Connect = 0;
					cajasDetect [_d].Itentificando = false;
				}
			}

			return true;
		}
		#endregion
	}
}
