/*
 * Keeps a TCP client connection to IP and Port and buffers received bytes in a fixed-size ring.
 * Open starts a background thread that connects and sets Fase_Connect to 4 on success, so Open
 * returning true only means an attempt was started, and callers must check IsOpen. Once the socket
 * is open, PoolRead drains whatever the stream holds into the ring, and Read, CopyFlat and Purge
 * take bytes from its start. Write and read failures change Fase_Connect, and a Write while the
 * socket is not open triggers a new Open. The worker thread and its callers share state through
 * public fields such as Fase_Connect, TryOpen and m_Thread_TryOpen.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace DSP_Studio
{
	public class Port_Socket
	{
		/// <summary>
		/// Ring capacity; indexes wrap by masking with buffer_size - 1, which works only while this
		/// is a power of two such as 8192.
		/// </summary>
		public static int buffer_size = 8192;

		public string IP;

		public int Port;

		public bool Activa;

		public bool TimeOutConnect;

		public bool InTryOpen;

		public TcpClient client = null;

		public NetworkStream stream = null;

		public string error = "";

		public string error_msg = "";

		public string lCmd = "NEW";

		/// <summary>
		/// Connection phase: 0 closed or failed, 1 connect requested, 2 getting the stream, 4 open;
		/// IsOpen checks for 4.
		/// </summary>
		public int Fase_Connect = 0;

		/// <summary>
		/// Ring start (next byte to read), ring end (next free slot) and the count of bytes held.
		/// </summary>
		public int buffer_inici = 0;

		public int buffer_final = 0;

		public int buffer_bytes = 0;

		public byte[] buffer;

		private Thread m_Thread_Open = null;

		/// <summary>
		/// Keeps the worker loop running; Open sets it when starting the thread, and Close clears
		/// it to stop the thread.
		/// </summary>
		public bool m_Thread_TryOpen = false;

		public bool TryOpen;

		private void ThreadOpen()
		{
			// In phase 1 the loop drops any old stream and client and connects again; in any other
			// phase it waits in 50 ms steps while TryOpen is set, and otherwise ends.
			while (this.m_Thread_TryOpen)
			{
				if (this.Fase_Connect == 1)
				{
					if (this.client != null)
					{
						if (this.stream != null)
						{
							try
							{
								this.stream.Close();
								this.stream = null;
							}
                            catch (Exception ex)
							{
								this.Fase_Connect = 1;
								this.stream = null;
								this.error = "[Read/Close/Stream]: ERR CLOSE";
								this.error_msg = ex.Message;
								this.TryOpen = false;
							}
						}
						try
						{
							this.client.Close();
							this.client = null;
						}
                        catch (Exception ex2)
						{
							this.Fase_Connect = 1;
							this.client = null;
							this.error = "[Read/Close/Client]: ERR CLOSE";
							this.error_msg =ex2.Message;
							this.TryOpen = false;
						}
					}
					try
					{
						this.Activa = false;
						this.TimeOutConnect = false;
						this.client = new TcpClient();
						try
						{
							// Connect blocks this worker until the connection succeeds or fails;
							// on success the phase passes through 2 to 4 and TryOpen clears, so
							// the next pass ends the loop.
							this.client.Connect(this.IP, this.Port);
							try
							{
								this.Fase_Connect = 2;
                                this.stream = this.client.GetStream();
								this.Fase_Connect = 4;
								this.error = "[ThreadOpen]: Done";
								this.Activa = true;
								this.TryOpen = false;
                            }
                            catch (Exception ex3)
							{
								this.Fase_Connect = 0;
								this.error = "[Read/Client/Connect/Stream]: ERR GETSTREAM";
								this.error_msg = ex3.Message;
								try
								{
									this.client.Close();
								}
								catch
								{
								}
								this.client = null;
								this.TimeOutConnect = true;
								this.TryOpen = false;
							}
						}
						catch (Exception ex3)
						{
							// A failed connect leaves phase 0 with TryOpen cleared, which also
							// ends the loop; TimeOutConnect records the failure.
							this.Fase_Connect = 0;
							this.client = null;
							this.error = "[Read/Client/Connect]: ERR CONNECT";
							this.error_msg = ex3.Message;
							this.TimeOutConnect = true;
							this.TryOpen = false;
						}
					}
					catch (Exception ex3)
					{
						this.Fase_Connect = 0;
						this.error = "[Read/Client]: NEW";
						this.error_msg = ex3.Message;
						this.TimeOutConnect = true;
						this.TryOpen = false;
					}
				}
				else
				{
					if (this.TryOpen)
					{
						Thread.Sleep(new TimeSpan(0, 0, 0, 0, 50));
						continue;
					}
					this.m_Thread_TryOpen = false;
				}
			}
			this.m_Thread_Open = null;
		}

		public Port_Socket(string _ip, int _port)
		{
			this.Port = _port;
			this.IP = _ip;
			this.Activa = false;
			this.TryOpen = false;
			this.TimeOutConnect = false;
			this.Fase_Connect = 0;
			this.client = null;
			this.stream = null;
			this.error = "";
			this.error_msg = "";
			this.lCmd = "NEW";
			this.buffer = new byte[Port_Socket.buffer_size];
			this.buffer_inici = (this.buffer_final = (this.buffer_bytes = 0));
		}

		public bool IsOpen
		{
			get
			{
				return this.Fase_Connect == 4;
			}
		}

		public bool Open()
		{
			// An IP of "0" is refused without starting a thread.
			if (this.IP == "0")
			{
				this.error = "[Open]: ERR IP";
				this.error_msg = "No tiene una IP valida o asignada: " + this.IP;
				return false;
			}
			if (this.IsOpen)
			{
				this.Close();
			}
			this.error = "";
			this.lCmd = "OPEN";
			// A new attempt starts only when no worker is looping; while one is, Open changes
			// nothing further and still returns true.
			if (!this.m_Thread_TryOpen)
			{
				this.Fase_Connect = 1;
				this.TryOpen = true;
				this.m_Thread_TryOpen = true;
				this.m_Thread_Open = new Thread(new ThreadStart(this.ThreadOpen));
				this.m_Thread_Open.IsBackground = true;
				this.m_Thread_Open.Start();
			}
			return true;
		}

		public bool Close()
		{
			this.error = "";
			this.lCmd = "CLOSE";
			this.Fase_Connect = 0;
			this.Activa = false;
			this.m_Thread_TryOpen = false;
			this.TryOpen = false;
			if (this.stream != null)
			{
				try
				{
					this.stream.Close();
				}
				catch (Exception ex)
				{
					this.error = "[Close/Stream]: ERR CLOSE";
					this.error_msg = ex.Message;
				}
				this.stream = null;
			}
			if (this.client != null)
			{
				try
				{
					this.client.Close();
				}
				catch (Exception ex2)
				{
					this.error = "[Close/Client]: ERR CLOSE";
					this.error_msg = ex2.Message;
					this.client = null;
				}
				this.client = null;
			}
			// Join blocks the caller until the worker leaves its loop, which can last until a
			// pending Connect returns.
			if (this.m_Thread_Open != null)
			{
				this.m_Thread_TryOpen = false;
				this.m_Thread_Open.Join();
				this.m_Thread_Open = null;
			}
			return true;
		}

		public bool Write(byte[] data)
		{
			this.error = "";
			this.lCmd = "WRITE";
			// When the socket is not open, Write returns false at once but starts a reconnect
			// through Open, so the caller can retry later.
			if (this.Fase_Connect != 4)
			{
				this.error = "[Write]: ERR CLOSED";
				this.error_msg = "El socket esta cerrado";
				this.Open();
				return false;
			}
			try
			{
				if (this.client != null && this.stream != null)
				{
					this.stream.Write(data, 0, data.Length);
				}
			}
			catch (Exception ex)
			{
				// A failed write sets phase 1 and returns false; the next Write then finds the
				// socket not open and calls Open.
				this.Fase_Connect = 1;
				this.error = "[Write]: ERR WRITE";
				this.error_msg = ex.Message;
				return false;
			}
			return true;
		}

		public void Purge(int len)
		{
			// Operator precedence makes this (buffer_inici + len) & (buffer_size - 1): a start of
			// 8190 with len 5 gives 8195 & 8191 = 3. Purging as many bytes as are held, or more,
			// resets all indexes to 0.
			this.buffer_inici = (this.buffer_inici + len & Port_Socket.buffer_size - 1);
			this.buffer_bytes -= len;
			if (this.buffer_bytes <= 0)
			{
				this.buffer_bytes = 0;
				this.buffer_inici = (this.buffer_final = 0);
			}
		}

		/// <summary>
		/// Copies len bytes from the ring start into a new array without consuming them; pair it
		/// with Purge to remove them.
		/// </summary>
		public byte[] CopyFlat(int len)
		{
			byte[] array = new byte[len];
			for (int i = 0; i < len; i++)
			{
				int index = this.buffer_inici + i & Port_Socket.buffer_size - 1;
				array[i] = this.buffer[index];
			}
			return array;
		}

		public int Bytes
		{
			get
			{
				return this.buffer_bytes;
			}
			set
			{
				// Only a value of zero or less has an effect, and that empties the ring; positive
				// values are ignored.
				if (value <= 0)
				{
					this.buffer_bytes = (this.buffer_inici = (this.buffer_final = 0));
				}
			}
		}

		/// <summary>
		/// Consumes mida bytes from the ring start; if the count would drop below zero, all three
		/// indexes reset to 0. A socket that is not open yields an empty array.
		/// </summary>
		public byte[] Read(int mida)
		{
			if (this.IsOpen)
			{
				byte[] array = new byte[mida];
				for (int i = 0; i < mida; i++)
				{
					array[i] = this.buffer[this.buffer_inici];
					this.buffer_inici++;
					this.buffer_inici &= Port_Socket.buffer_size - 1;
					this.buffer_bytes--;
					if (this.buffer_bytes < 0)
					{
						this.buffer_bytes = (this.buffer_inici = (this.buffer_final = 0));
					}
				}
				return array;
			}
			return new byte[0];
		}

		/// <summary>
		/// Returns the number of bytes moved into the ring, or 0 when the socket is not open.
		/// </summary>
		public int PoolRead()
		{
			if (this.Fase_Connect != 4)
			{
				this.error = "[Write]: ERR CLOSED";
				this.error_msg = "El socket esta cerrado";
				return 0;
			}
			this.error = "";
			this.lCmd = "READSOCKET";
			int read = 0;
			if (this.Fase_Connect == 4)
			{
				try
				{
					byte[] array = new byte[1];
					// Reads one byte at a time until DataAvailable is false, appending at
					// buffer_final and wrapping with the mask.
					while (this.stream.DataAvailable)
					{
						this.stream.Read(array, 0, 1);
						read++;
						this.buffer[this.buffer_final] = array[0];
						this.buffer_final++;
						this.buffer_final &= Port_Socket.buffer_size - 1;
						this.buffer_bytes++;
						// When the ring is over capacity, the count is held at buffer_size and the
						// start is moved ahead of the write position, so the oldest bytes are
						// overwritten.
						if (this.buffer_bytes > Port_Socket.buffer_size)
						{
							this.buffer_inici = this.buffer_final + 1 & Port_Socket.buffer_size - 1;
							this.buffer_bytes--;
						}
					}
				}
				catch (Exception ex)
				{
					// A read error marks the socket closed (phase 0), and the method returns the
					// number of bytes read so far.
					this.Fase_Connect = 0;
					this.error = "[ReadSocket]: ERR READ";
					this.error_msg = ex.Message;
				}
			}
			else
			{
				this.error = "[ReadSocket]: ERR CLOSED";
				this.error_msg = "El socket esta cerrado";
			}
			return read;
		}
	}
}
