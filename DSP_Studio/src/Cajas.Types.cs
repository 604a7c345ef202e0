/*
 * Holds the data model for the DSP units: per-memory level and limiter settings, per-band EQ
 * parameters, memory and preset slots, model descriptions, protocol command and address codes, and
 * the live state of each unit. Caja owns three parallel arrays of Memoria_Caja slots and two edit
 * slots, each with its own SetsEQ, and ResetMems reopens the live array in place. SetEQV2 keeps
 * its values in private fields behind properties that clamp input and drop writes while Bypass is
 * set, and its Clone copies those fields directly. The other Clone methods are shallow member
 * copies, so reference fields stay shared between original and copy.
 */
using System;

namespace DSP_Studio
{
	#region | Clases |
	public partial class Cajas
	{
		public partial class SetsEQ
		{
			public double LimiterLow
			{
				get { return v_LimiterLow; }
				set { v_LimiterLow = value; }
			}
			/// <summary>
			/// Uses the same backing field as LimiterLow, but the setter clamps to -24 through 0
			/// first, so -30 is stored as -24 and 3 as 0. LimiterLow itself stores any value
			/// unchanged.
			/// </summary>
			public double LimiterLowV2
			{
				get { return v_LimiterLow; }
				set
				{
					if(value<-24) value=-24;
					if(value>0) value=0;

					v_LimiterLow = value;
				}
			}
			public double LimiterHigh
			{
				get { return v_LimiterHigh; }
				set { v_LimiterHigh = value; }
			}
			public float Delay
			{
				get { return v_Delay; }
				set { v_Delay = value; }
			}
			/// <summary>
			/// Clamped to 0 through 294.11 before storing, so 300 becomes 294.11. Delay and
			/// Delay_mts keep separate fields and are not derived from this value.
			/// </summary>
			public float Delay_ms
			{
				get { return v_Delay_ms; }
				set {
					if(value<0) value = 0;
					if(value>294.11f) value = 294.11f;
					v_Delay_ms = value;
				}
			}
			/// <summary>
			/// Clamped to 0 through 100, so -5 is stored as 0 and 150 as 100.
			/// </summary>
			public float Delay_mts
			{
				get { return v_Delay_mts; }
				set
				{
					if (value < 0) value = 0;
					if (value > 100f) value = 100f;
					v_Delay_mts = value;
				}
			}
			/// <summary>
			/// Clamped to ±18, so 20 is stored as 18 and -25 as -18.
			/// </summary>
			public double Gain
			{
				get { return v_Gain; }
				set {
					if(value<-18) value = -18;
					if(value>18) value = 18;
					v_Gain = value;
				}
			}
			public int Preset
			{
				get { return v_Preset; }
				set { v_Preset = value; }
			}
			/// <summary>
			/// Only the lowest bit is kept: 2 stores 0 and 3 stores 1, so the stored value is
			/// always 0 or 1.
			/// </summary>
			public int Polarity
			{
				get { return v_Polarity; }
				set { value = value & 0x1;  v_Polarity = value; }
			}

			/// <summary>
			/// Masked the same way as Polarity; any value is reduced to its low bit, 0 or 1.
			/// </summary>
			public int GainMuteLow
			{
				get { return v_GainMuteLow; }
				set { value = value & 0x1; v_GainMuteLow = value; }
			}
			public int GainMuteHigh
			{
				get { return v_GainMuteHigh; }
				set { value = value & 0x1; v_GainMuteHigh = value; }
			}

			public string Name
			{
				get { return v_Name; }
				set { v_Name = value; }
			}
		}

		/// <summary>
		/// One EQ band. While Bypass is true, the setters of Filter, Order, Fq, Gain and Q discard
		/// writes. Gain reads as 0, Fq reads a fixed value chosen by ID, and Q reads 0.5 unless the
		/// filter type is 0 or 6. The private fields are never touched while bypassed, so clearing
		/// Bypass brings the stored values back.
		/// </summary>
		public class SetEQV2
		{
			public int ID;
			private int v_Filter;
			private int v_Order;
			private bool v_Bypass;
			private double v_Gain;
			private double v_Fq;
			private double v_Q;

			public double c_G;
			public double c_F;
			public double c_QL;
			public double c_QR;

			/// <summary>
			/// The constructor allocates six doubles here. Clone copies the array element by
			/// element, so the copy gets its own array rather than sharing this one.
			/// </summary>
			public double[] AB_Array;
			public String AB_Array_String;

			/// <summary>
			/// Fq is seeded from _id: ids 0 to 5 pick 125, 250, 1000, 4000, 6300 and 10000, and any
			/// other id gives 250 + id*100, which the Fq setter then clamps. For example, id 7
			/// gives 950, id 200 gives 20250 stored as 20000, and id -5 gives -250 stored as 20.
			/// Bypass is still false here, so every setter call takes effect.
			/// </summary>
			public SetEQV2(int _id)
			{
				Filter = 0;
				switch (_id)
				{
					case 0: Fq = 125; break;
					case 1: Fq = 250; break;
					case 2: Fq = 1000; break;
					case 3: Fq = 4000; break;
					case 4: Fq = 6300; break;
					case 5: Fq = 10000; break;
					default: Fq = 250 + (_id * 100); break;
				}

				Gain = 0;
				if (Filter <= 1) Q = 0.7;
				else Q = 0.7;
				Order = 1;
				Bypass = false;

				ID = _id;
				AB_Array = new double[6];
			}
			/// <summary>
			/// The new object's constructor first seeds defaults from ID. The private fields are
			/// then overwritten directly instead of through the properties, so the copy matches
			/// even when Bypass is set and the setters would drop the writes.
			/// </summary>
			public object Clone()
			{
				SetEQV2 x = new SetEQV2(this.ID);
				x.ID = ID;
				x.c_G = c_G;
				x.c_F = c_F;
				x.c_QL = c_QL;
				x.c_QR = c_QR;
				x.Bypass = Bypass;
				for (int n = 0; n < AB_Array.Length; n++) x.AB_Array[n] = AB_Array[n];

				x.v_Bypass = v_Bypass;
				x.v_Filter = v_Filter;
				x.v_Fq = v_Fq;
				x.v_Gain = v_Gain;
				x.v_Order = v_Order;
				x.v_Q = v_Q;
				x.AB_Array_String = AB_Array_String;

				return x;
			}
			public int Filter
			{
				get { if (Bypass) return v_Filter; return v_Filter; }
				set
				{
					if (!Bypass)
					{
						v_Filter = value;
					}
				}
			}
			public int Order
			{
				get { return v_Order; }
				set { if (!Bypass) v_Order = value; }
			}
			public bool Bypass
			{
				get { return v_Bypass; }
				set { v_Bypass = value; }
			}
			public double Fq
			{
				get
				{
					if (Bypass)
					{
						switch (ID)
						{
							case 1: return 125;
							case 2: return 250;
							case 3: return 1000;
							case 4: return 4000;
							case 5: return 6300;
							case 6: return 10000;
							default: return 125;
						}
					}
					return v_Fq;
				}
				// The value is clamped to 20 through 20000 before the Bypass check, so a write
				// made under Bypass is clamped and then discarded.
				set
				{
					if (value < 20) value = 20;
					if (value > 20000) value = 20000;
					if (!Bypass)
					{
						v_Fq = value;
					}
				}
			}
			public double Gain
			{
				get { if (Bypass) return 0; return v_Gain; }
				set { if (!Bypass) v_Gain = value; }
			}
			public double Q
			{
				get {
					if (Bypass)
					{
						if(v_Filter == 0 || v_Filter == 6) return v_Q;
						return 0.5;
					}
					return v_Q;
				}
				// Clamped to 0.5 through 20, so 0.3 becomes 0.5 and 25 becomes 20. The result is
				// kept only when Bypass is off.
				set
				{
					if (value < 0.5) value = 0.5;
					if (value > 20) value = 20;
					if (!Bypass)
					{
						v_Q = value;						
					}
				}
			}
		}
		/// <summary>
		/// One memory slot of a unit, wrapping its own SetsEQ. A new slot starts protected,
		/// disabled and with SyncDisk set.
		/// </summary>
		public class Memoria_Caja
		{
			public SetsEQ Sets;
            public int Pos;
			public bool Enabled;
			public bool Protect;
			public bool Free;
			public bool SyncDisk;
			public string RawInfo;

			public Memoria_Caja(int _id, string _name, int _tipo)
			{
				Sets = new SetsEQ();
				Sets.Name = _name;
				Protect = true;
				Pos = _id;
				Enabled = false;
				Free = true;
				SyncDisk = true;

                // Bit 64 of _tipo marks a preset slot: the slot is made non-free and its Preset is
                // set to the slot number. For example, _tipo 64 with _id 3 gives Preset 3, while
                // _tipo 0 or 1 leaves the slot free.
                if ((_tipo & 64) == 64)
                {
					Free = false;
					Sets.Preset = _id;
                }
				
				RawInfo = null;
			}
			/// <summary>
			/// Shallow copy: the clone shares the same SetsEQ instance, so editing the clone's Sets
			/// also changes the original.
			/// </summary>
			public object Clone()
			{
				return this.MemberwiseClone();
			}

		}
		public class Memoria_Preset
		{
			public bool Enabled;
			public int Posicion;
			public string Nombre;
			public string NombreHARD;
			public string Imagen;
			public string Comentario;

		    public Memoria_Preset()
			{
                Enabled = false;
				Nombre = "*";
				Imagen = "";
				Comentario = "";
				NombreHARD = "";
				Posicion = 0;
			}
			/// <summary>
			/// Shallow copy. Every field is a bool, int or string, so the clone shares no mutable
			/// state with the original.
			/// </summary>
			public object Clone()
			{
				return this.MemberwiseClone();
			}
		}

		public class Cajas_Modelos
		{
			public string Nombre;			//Nombre de la caja "North 6"
			public string Id;				//Codigo de Acceso
			public int Tipo;				//Tipo "Protocolo"
			public string Driver;			//Driver
			public System.Drawing.Bitmap Icono;
            public System.Drawing.Bitmap Icono_Off;
            public System.Drawing.Bitmap Icono_Back;
            public System.Drawing.Bitmap Icono_Focus;
            public System.Drawing.Bitmap Icono_Select;

            public bool dBClip;
			public bool Signal;
			public bool Mute;
			public bool StandBy;
			public bool Temperature;
			public int TemperatureChanels;
			public bool SpeakerCheck;
			public int Memories;
			public int Chanels;
			public string Pdf;
			public string HtmlHelp;
			public int FQ;
			public int Dante;
			public Memoria_Preset[] Presets;
			
			public Cajas_Modelos() {
				Nombre = "?";
				Id = "?";

				Driver = "485";
				Icono = null;
				Icono_Off = null;
				Chanels = 1;
				Memories = 8;
				Tipo = 0;
				dBClip = false;
				Signal = false;
				Mute = true;
				Pdf = "";
				FQ = 48000;
				HtmlHelp = "";
				Temperature = false;
				TemperatureChanels = 2;
				SpeakerCheck = false;

                // One Memoria_Preset is created per entry, MAX_MEMORIAS in all, so Presets holds
                // no null entries after construction.
                Presets = new Memoria_Preset[MAX_MEMORIAS];
                for (int k = 0; k < Presets.Length; k++)
                {
                    Presets[k] = new Memoria_Preset();
                }
            }
			/// <summary>
			/// Shallow copy: the clone shares the Presets array and all five bitmaps with the
			/// original.
			/// </summary>
			public object Clone() { return this.MemberwiseClone(); }

		}
		public class GGroups
		{
			public string Name;
			public int Gain;
			public GGroups() {
				Name = "";
				Gain = 12;
			}
		}

        /// <summary>
        /// Codes run from 0x00 to 0x3c without gaps. The single-field read group spans 0x09 to 0x15
        /// and the write group 0x16 to 0x23; the write group has an extra MUTE entry.
        /// </summary>
        public enum Command_DSP : int
        {
            ACK = 0x00,

            NACK = 0x01,
            SCAN = 0x02,
            PING = 0x03,
            LINK = 0x04,
            VERSION = 0x05,
            STATUS = 0x06,
            MEM_DATA = 0x07,
            MEM_LIST = 0x08,

            MEM_OP_READ = 0x09,
            MEM_OP_READ_PRESET = 0x0a,
            MEM_OP_READ_EQ1 = 0x0b,
            MEM_OP_READ_EQ2 = 0x0c,
            MEM_OP_READ_EQ3 = 0x0d,
            MEM_OP_READ_EQ4 = 0x0e,
            MEM_OP_READ_EQ5 = 0x0f,
            MEM_OP_READ_GAINL = 0x10,
            MEM_OP_READ_GAINH = 0x11,
            MEM_OP_READ_LIML = 0x12,
            MEM_OP_READ_LIMH = 0x13,
            MEM_OP_READ_DELAY = 0x14,
            MEM_OP_READ_POLARITY = 0x15,

            MEM_OP_WRITE = 0x16,
            MEM_OP_WRITE_PRESET = 0x17,
            MEM_OP_WRITE_MUTE = 0x18,
            MEM_OP_WRITE_EQ1 = 0x19,
            MEM_OP_WRITE_EQ2 = 0x1a,
            MEM_OP_WRITE_EQ3 = 0x1b,
            MEM_OP_WRITE_EQ4 = 0x1c,
            MEM_OP_WRITE_EQ5 = 0x1d,
            MEM_OP_WRITE_GAINL = 0x1e,
            MEM_OP_WRITE_GAINH = 0x1f,
            MEM_OP_WRITE_LIML = 0x20,
            MEM_OP_WRITE_LIMH = 0x21,
            MEM_OP_WRITE_DELAY = 0x22,
            MEM_OP_WRITE_POLARITY = 0x23,

            MEM_SAVE = 0x24,
            MEM_LOAD = 0x25,
            MEM_REN = 0x26,
            MEM_DEL = 0x27,
            MEM_COPY = 0x28,

            MUTE_ON = 0x29,
            MUTE_OFF = 0x2a,
            STANDBY_ON = 0x2b,
            STANDBY_OFF = 0x2c,
            MUTE1_DSP = 0x2d,
            MUTE2_DSP = 0x2e,
            MUTE3_DSP = 0x2f,
            DELAY_DSP = 0x30,
            VOLC1_DSP = 0x31,
            VOLC2_DSP = 0x32,
            LIM1_DSP = 0x33,
            LIM2_DSP = 0x34,
            POLARITY_DSP = 0x35,
            PRESET_DSP = 0x36,
            EQ1_DSP = 0x37,
            EQ2_DSP = 0x38,
            EQ3_DSP = 0x39,
            EQ4_DSP = 0x3a,
            EQ5_DSP = 0x3b,
            NULL = 0x3c,
        };

        /// <summary>
        /// DELAY and PRESET both equal 0xFA, so the two cannot be told apart once converted to or
        /// from int.
        /// </summary>
        public enum DSP_Adress : int
        {
            POLARITY = 0x01,
            MUTE = 0xF0,
            DELAY = 0xFA,
            PRESET = 0xFA,
            VOL_C1 = 0xF2,
            VOL_C2 = 0xF4,
            LIM_C1 = 0xD6,
            LIM_C2 = 0xD7,
            EQ1 = 0x34,
            EQ2 = 0x35,
            EQ3 = 0x36,
            EQ4 = 0x37,
            EQ5 = 0x5a
        }

		public enum idVars : int
		{
			Delay = 0,
			LimiterLow = 1, LimiterHigh = 2,
			GainLow = 3, GainHigh = 4, GainMedium = 5,
			GainMuteLow = 6, GainMuteHigh = 7, GainMuteMedium = 8,
			Polatiry = 9, Preset = 10, PresetMemoria = 11,
			EQ1 = 12, EQ2 = 13, EQ3 = 14, EQ4 = 15, EQ5 = 16, EQ6 = 17,
			RelGain = 18, 
			EQ = 19, BasePresetEQ = 20
		}

		#endregion
		/// <summary>
		/// Live and cached state of one unit: identity strings, screen position, status readings,
		/// flags, driver references and its memory slot arrays.
		/// </summary>
		public class Caja
		{
            public int ForceResetEQ = 0;
			public bool SyncMem;
			public int SyncMemFase;
			public int Link;
			public int DiskLink;
			public int DrawLink;
			public int CheckPing;
			public int Accesible;
			public DateTime AccesibleTry;

            public string Alias;
			public string Name;
			public int Pos;
			public bool Editant;
			public int Select;
			public bool Modificado;
			public int X;
			public int Y;
			public int MX;
			public int MY;

            public int Tipo;
            public string Model;

			public int Signal;
			public int SignalOver;
			public int Protect;
			public int Temperature;
			public int Temp1;
			public int Temp2;
			public int VAC;
			public int NewModel;
			public string Tilt;
			public string SN;
			public string MAC;

			public int Output1;
			public int Output2;
			public int Output3;
			public int Output4;
			public int GainReduction1;
			public int GainReduction2;
			public int GainReduction3;
			public int GainReduction4;
			public int LimiterLf;
			public int LimiterMf;
			public int LimiterHf;
			public int Dante_Source;
			public int Dante_FlowStatus;
			public int Dante_DSP;
			public int Dante_ALC;
			public int Gain;
			public int Limiter;
			public float Delay_ms;
			public float Delay_mts;
			public int BasePreset_New;
			public int BasePreset = -1;
			public int MemoriaSeleccionada;
			public int MemoriaSeleccionada_New;
			public int TopPreset;
			public int ReadyUpdate;
			public int Mute;
			public int dB1;
			public int dB2;
			public int dB3;
			public string Group;
			public string DiskGroup;
			public string Tab;
			public string CurrentName = "-";
			public int BasePreset_Old = -1;
			public bool Update;
			public int IDSocket;
			public int Connect;
			public int FastUpdate;
			public DateTime PollTimer;
			public DateTime PollUpdateTimer;
			public DateTime PollGetTimer;
			public int Sync;
			public bool Suspend;
			public long Actividad;
			public long UltimaActividad;
			/// <summary>
			/// The constructor does not overwrite these -1 initializers, nor those of BasePreset,
			/// BasePreset_Old and CurrentName.
			/// </summary>
			public int Leds = -1;
			public int SetLeds = -1;
			public int SetDanteSource = -1;
			public int SetDanteALC = -1;
			public int SetEco = -1;
			public int SetTilt = -1;

			public int Eco = -1;

            /// <summary>
            /// Both are declared as -1, but the constructor sets them to 0.
            /// </summary>
            public int Polarity = -1;
            public int Standby = -1;

            //Identificadores
            public int FirmwareIdentificado;
			public int ModeloIdentificado;
			public int MemoriasIdentificadas;
			public int OperandosIdentificados;

			public bool ForceMuteCommand;
			public bool ForceMute;
			public bool ForceMemoryCommand;
			public byte ForceMemory;
			public bool ForceSB;
			public bool ForceSBCommand;
			public byte[] ForceML;
			public bool ForceMLCommand;

			public string Driver;
			public string Type;
			public string Hardware_ID;
			public int Dante;
			public string FirmwareVersion;
			public string ProcVersion;
			public string HardwareModelo;
			public bool Itentificando;
			public bool MemoriasLeidas;
			public Driver_NET Drv_NET;
            public Driver_NET2 Drv_NETV2;
            public int MemoriaSelect;
			public int MemoriaSelectEdit;
			public int MemoriaSelectDisk;
			public bool MemoriasSync;

			public Memoria_Preset[] Presets;
			public Memoria_Caja[] Memorias;
			public Memoria_Caja[] MemoriasPS;
			public Memoria_Caja[] MemoriasDisk;

			public Memoria_Caja MemoriaEdit;
			public Memoria_Caja MemoriaEditDisk;
			public bool mSignal;
			public bool mMute;
			public bool mTemperature;
			public int mTemperatureChanels;
			public bool mStandBy;
			public bool mSpeakerCheck;
			public bool mdBClip;
			public int mMemories;
			public int mChanels;
			public int mFQ;
			public int mEco;
			/// <summary>
			/// Sets a retry time five seconds ahead, clears Accesible, and then pings the address
			/// in Hardware_ID synchronously. Accesible becomes 1 only on a successful reply. If
			/// Hardware_ID does not parse as an IP address, or the ping throws, the method returns
			/// with Accesible still 0. It contains no await, so it runs to completion before the
			/// task is returned.
			/// </summary>
			public async System.Threading.Tasks.Task PingTest() {
                AccesibleTry = System.DateTime.Now.AddSeconds(5);
                Accesible = 0;

                //Acceso por Ping
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingReply reply = null;

                try {
                    reply = pingSender.Send(System.Net.IPAddress.Parse(Hardware_ID));
                } catch { return; }

                if ((int)reply.Status == (int)System.Net.NetworkInformation.IPStatus.Success) Accesible = 1;
                
            }

            public Caja()
			{
                ForceResetEQ = 0;

				Name = "";
				Model = "?";
				HardwareModelo = "?";
				Connect = 0;

				Accesible = 0;

				MemoriaSelect = 129;
				MemoriaSelectDisk = 65;
				Sync = 0;
				Tipo = 0;
				Driver = "NET";
				Hardware_ID = "0";
				Polarity = 0;
				FirmwareVersion = "?";
				X = 16;
				Y = 16;
				MX = 122;
				MY = 70;
				Select = 0;
				Pos = -1;
				IDSocket = -1;
				Group = "";
				Tab = "";
				Alias = "";
				Link = -1;
				DiskGroup = "";
				DiskLink = -1;

				Mute = 0;
				Editant = false;
				Modificado = false;
				Temperature = 0;
				dB1 = 0;
				dB2 = 0;
				dB3 = 0;
				Signal = 0;
				SignalOver = 0;
				CheckPing = 0;
				Accesible = 0;

				mFQ = 48000;
				mChanels = 1;
				mStandBy = false;
				mSignal = false;
				mSpeakerCheck = false;
				mMute = true;
				mEco = 0;
				mSpeakerCheck = false;
				mTemperature = false;
				mTemperatureChanels = 2; //Por defecto 2 y 2

				Itentificando = false;
				MemoriasLeidas = false;

				MemoriasSync = false;
				mdBClip = false;
				mMemories = MAX_MEMORIAS;

				Drv_NET = null;
                Actividad = 0;
				UltimaActividad = 0;

				Suspend = false;
				SyncMem = false;
				SyncMemFase = 0;
				Standby = 0;

				FirmwareIdentificado = 0;
				ModeloIdentificado = 0;
				MemoriasIdentificadas = 0;
				OperandosIdentificados = 0;

				ForceSBCommand = false;
				ForceSB = false;

				ForceMLCommand = false;
				ForceML = null;

				ForceMuteCommand = false;
				ForceMute = false;
				ForceMemoryCommand = false;
				ForceMemory = 0;

				// Presets, Memorias, MemoriasPS and MemoriasDisk are all sized MAX_MEMORIAS.
				Presets = new Memoria_Preset[MAX_MEMORIAS];
				for (int k = 0; k < Presets.Length; k++) Presets[k] = new Memoria_Preset();

				Memorias = new Memoria_Caja[MAX_MEMORIAS];
				MemoriasPS = new Memoria_Caja[MAX_MEMORIAS];
				MemoriasDisk = new Memoria_Caja[MAX_MEMORIAS];

				// Memorias and MemoriasDisk receive free slots (_tipo 0), while MemoriasPS
				// receives preset slots (_tipo 64) whose Preset equals k. Every slot is named "*"
				// and has Pos k.
				for (int k = 0; k < MAX_MEMORIAS; k++)
				{
					Memorias[k & 31] = new Memoria_Caja(k, "*", 0);
					MemoriasPS[k & 31] = new Memoria_Caja(k, "*", 64);
					MemoriasDisk[k & 31] = new Memoria_Caja(k, "*", 0);
				}

				// Built with _tipo 1, which leaves bit 64 clear so Preset stays unset, then Free
				// is cleared by hand. Both edit slots end up non-free.
				MemoriaEdit = new Memoria_Caja(0, "*", 1);
				MemoriaEdit.Free = false;

				MemoriaEditDisk = new Memoria_Caja(0, "*", 1);
				MemoriaEditDisk.Free = false;
			}

			/// <summary>
			/// Reopens the first mMemories live slots as enabled, free, unprotected and named "*".
			/// MemoriasPS, MemoriasDisk and each slot's other settings are left unchanged.
			/// mMemories must not exceed the length of Memorias, which is MAX_MEMORIAS.
			/// </summary>
			public void ResetMems()
			{
				for (int k = 0; k < mMemories; k++)
				{
					this.Memorias[k].Enabled = true;
					this.Memorias[k].Sets.Name = "*";
					this.Memorias[k].Free = true;
					this.Memorias[k].Protect = false;
				}
			}
		}
	}
}
