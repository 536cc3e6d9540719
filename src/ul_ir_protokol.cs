/*
 * Drives a serial link to a handheld unit with two BackgroundWorkers: the reader collects one
 * frame of bytes into rx_buffer, and the writer sends a 4-byte command from send. Each request
 * (version, log, abort) opens the port, fills send, attaches a completion handler and starts the
 * workers. The handlers check the frame's checksum, store it or ask again, and restart the
 * workers, so an exchange runs as a chain of completions rather than a loop. A log transfer fills
 * all_frames for the log reader, and a version reply sets Version. The workers, rx_buffer and send
 * are shared by every exchange, and starting a busy worker throws, which these methods log.
 */
using System;
using System.Timers;
using System.ComponentModel;
using System.IO.Ports;
using System.Diagnostics;
using System.Threading;

namespace USB_link
{
    class ul_ir_protokol
    {
        public Boolean com_open { get { return usb_link.IsOpen; } }

        
        public string GetLastExceptionMessage
        {
            get
            {
                return LastExceptionMessage;
            }
            set
            {
                LastExceptionMessage = value;
            }
        }
       
        public string com_port
        {
            get { return comport; }
            set { comport = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        
        /// <summary>
        /// Count of the last frame that passed the checksum. It is 0 before any frame and equals
        /// max_frames once the last frame is in.
        /// </summary>
        public int  current_frame_nr
        {
            get 
            {
                if (frame != null) return frame.head.frame_count; else return 0;
            }
        }

		public Boolean get_reader_busy_flag
		{
			get { return reader.IsBusy;}
		}

		public Boolean get_writer_busy_flag
		{
			get { return writer.IsBusy;}
		}

        /// <summary>
        /// Stays 65535 until a frame is received, so it can't equal current_frame_nr before a
        /// transfer starts.
        /// </summary>
        public int max_frames
        {
            get 
            {
                if (frame != null)
                    return frame.head.frame_max_count;
                else
                    return 65535;
            }
        }



        /// <summary>
        /// Indexed by the device type byte of the version reply, minus one.
        /// </summary>
        private string[] handy_types = {"Handy Polaris 2","Handy TGP", "Handy MaxiTemp"};

		/// <summary>The COM port, Standard is USB link.</summary>
		private string comport = null;

		// Variables used for accessing the USB link.
		public string LastExceptionMessage = "";
		private string version = "";
		private SerialPort usb_link = null;

		// Used when communicating with the USB link.
		private byte[] rx_buffer = new byte[100];
		private int rx_ptr = 0;
		/// <summary>
		/// Shared 4-byte command: a lead byte, a letter, an argument and 0xFC. Every writer pack
		/// refers to this same array, so filling it for a new command also changes what a repeating
		/// writer sends next.
		/// </summary>
		private byte[] send = new byte[4];
		/// <summary>
		/// Static, so one abort is seen by every instance until a caller clears it through
		/// log_transfer_aborted_flag.
		/// </summary>
		private static bool log_aborted_flag = false;

		/// <summary>
		/// State handed to a worker and returned through its Result. For the writer, end_thread
		/// true means send once and false means repeat; timedOut marks a reader that got no byte
		/// within ReadTimeout.
		/// </summary>
		class thread_pack
		{
			public SerialPort port;
			public byte[] data;
			public int rx_index;
			public bool end_thread;
			public bool timedOut;
		}

		private BackgroundWorker reader = null;
		private BackgroundWorker writer = null;

		/// <summary>
		/// One received frame: two checksum bytes (high byte first), then size, frame count and
		/// frame limit of 2 bytes each (little-endian), then a 56-byte payload.
		/// </summary>
		public class header_c
		{
			public class head_c
			{
				public head_c()
				{ size = 0; frame_count = 0; frame_max_count = 0;}

				public int size;
				public int frame_count;
				public int frame_max_count;
			}
			public byte chk_sum_a;
			public byte chk_sum_b;
			public head_c head;
			public byte[] buffer;
		}
		/// <summary>
		/// Frames of the current log transfer. The array is allocated when frame 0 arrives, with
		/// that frame's limit as its length, and each frame is stored at its count.
		/// </summary>
		public header_c[] all_frames = null;
		
		public ul_ir_protokol(string Comport)
		{
// prepare some class objects.
			comport = Comport;
			// 9600 baud, odd parity, 8 data bits and two stop bits; handle_errors and
			// reset_serialport build a port with the same settings.
			usb_link = new SerialPort(comport, 9600, Parity.Odd, 8, StopBits.Two);
			usb_link.Disposed+=new EventHandler(reset_serialport);
            usb_link.ErrorReceived+=new SerialErrorReceivedEventHandler(handle_errors);

			reader = new BackgroundWorker();
			reader.WorkerSupportsCancellation = true;
			reader.DoWork+=new DoWorkEventHandler(reader_DoWork);

			writer = new BackgroundWorker();
			writer.WorkerSupportsCancellation = true;
			writer.DoWork+=new DoWorkEventHandler(writer_DoWork);
			writer.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(writer_RunWorkerCompleted);
		}

		/// <summary>
		/// Closes the port only if it is open; any exception is logged rather than thrown.
		/// </summary>
		~ul_ir_protokol()
		{
			try
			{
				writer.Dispose();
				reader.Dispose();

				if (usb_link.IsOpen)
				{
					usb_link.Close();
					usb_link.Dispose();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("ul_ir_protokol().1 "+e.ToString());
			}
        }


		/// <summary>
		/// Reports whether the port can be opened and leaves it as found: an open port is closed
		/// and reopened, a closed one is opened and closed. Any failure closes the port and returns
		/// false.
		/// </summary>
		public bool test_device()
		{
			try
			{
				if (usb_link.IsOpen)
				{
					usb_link.Close();
					usb_link.Open();
				}
				else
				{
					usb_link.Open();
					usb_link.Close();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("test_device: "+e.Message.ToString()+"\n");
				usb_link.Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Asks for the version. The writer repeats 'V' 'v' about every 300 ms while the reader
		/// waits for the reply, and set_version_string closes the port once a reply passes the
		/// checksum, which ends the repeating writer.
		/// </summary>
		public void get_handy_version()
		{
			try
			{
				if (!usb_link.IsOpen)
				{
					usb_link.Open();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("get_handy_version().1 "+e.ToString());
			}

			send[0] = 0x00;
			send[1] = (byte)'V';
			send[2] = (byte)'v';
			send[3] = 0xFC;

			// Removing before adding keeps exactly one subscription, because removing a handler
			// that isn't attached does nothing.
			reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(set_version_string);
			reader.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(set_version_string);
			// A one-shot command before (a log request) detached the writer's completion, which
			// repeats this question until it is answered.
			writer.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(writer_RunWorkerCompleted);
			writer.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(writer_RunWorkerCompleted);

			thread_pack reader_pack = new thread_pack {port = usb_link, data = rx_buffer, rx_index = rx_ptr, timedOut = false};
			// end_thread stays false, so writer_RunWorkerCompleted keeps resending the question.
			thread_pack writer_pack = new thread_pack {port = usb_link, data = send, rx_index = rx_ptr, timedOut = false};

			try
			{
				reader.RunWorkerAsync(reader_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("get_handy_version().2 "+e.ToString());
			}
			try
			{
				writer.RunWorkerAsync(writer_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("get_handy_version().3 "+e.ToString());
			}
		}

        /// <summary>
        /// Starts a log transfer with 'S', followed by 'e' when transfer_entire_log is set and 'n'
        /// otherwise. The reply frames are handled in reader_RunWorkerCompleted until the last
        /// frame or a read timeout.
        /// </summary>
        public void get_log(Boolean transfer_entire_log)
        {
			try
			{
				// The 1000 ms read timeout lets the reader notice a unit that has stopped sending.
				// It stays set for later requests on this port.
				usb_link.ReadTimeout = 1000;
				if (!usb_link.IsOpen)
				{
					usb_link.Open();
				}
				// Discard any old data...
				usb_link.ReadExisting();
            }
			catch (Exception e)
			{
				LastExceptionMessage = e.Message;
				System.Diagnostics.Debug.WriteLine("get_log()1. "+e.ToString());
			}
            send[0] = 0x00;
            send[1] = (byte)'S';
            if (transfer_entire_log) send[2] = (byte)'e';
            else send[2] = (byte)'n';
            send[3] = 0xFC;

			reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);
			reader.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);

			thread_pack reader_pack = new thread_pack {port = usb_link, data = rx_buffer, rx_index = rx_ptr, end_thread = false};
			// end_thread true makes the request go out once; after that, the reader's acks drive
			// the transfer.
			thread_pack writer_pack = new thread_pack {port = usb_link, data = send, rx_index = rx_ptr, end_thread = true};

			try
			{
				reader.RunWorkerAsync(reader_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("get_log().2 "+e.ToString());
			}
			try
			{
				writer.RunWorkerAsync(writer_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("get_log().3 "+e.ToString());
			}
        }

		/// <summary>
		/// Sends three 0x41 bytes and 0xFC through write_command, so the command goes out even
		/// while the writer is busy, then sets the static abort flag. The reader is started to take
		/// whatever the unit returns.
		/// </summary>
		public void abort_log()
		{
			try
			{
				if (!usb_link.IsOpen)
				{
					usb_link.Open();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("abort_log().1 "+e.ToString());
			}

			send[0] = 0x41;
			send[1] = 0x41;
			send[2] = 0x41;
			send[3] = 0xFC;

			reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);
			reader.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);

			thread_pack reader_pack = new thread_pack {port = usb_link, data = rx_buffer, rx_index = rx_ptr, end_thread = false, timedOut = false};
			thread_pack writer_pack = new thread_pack {port = usb_link, data = send, rx_index = rx_ptr, end_thread = true, timedOut = false};

			try
			{
				reader.RunWorkerAsync(reader_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("abort_log().2 "+e.ToString());
			}
			try
			{
				write_command(writer_pack);
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("abort_log().3 "+e.ToString());
			}
		
			log_aborted_flag = true;

		}

		public Boolean log_transfer_aborted_flag
		{
			get { return log_aborted_flag; }
			set { log_aborted_flag = value; }
		}


		/// <summary>
		/// Closes the port before requesting cancellation. CancelAsync only sets
		/// CancellationPending, which each worker checks between its own steps.
		/// </summary>
		public void stop_running_questions()
		{
			try
			{
				if (usb_link.IsOpen)
				{
					usb_link.DiscardInBuffer();
					usb_link.DiscardOutBuffer();
					usb_link.Close();
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("stop_running_questions().1 "+e.ToString());
			}
			try 
			{
				if (!reader.CancellationPending)
					reader.CancelAsync();
				else
					System.Diagnostics.Debug.WriteLine("Trying to cancel Reader, when it's already pending");
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("stop_running_questions().2 "+e.ToString());
			}
			try 
			{
				if (!writer.CancellationPending)
					writer.CancelAsync();
				else
					System.Diagnostics.Debug.WriteLine("Trying to cancel WRITER");
			}
			catch (Exception e)
			{
				System.Diagnostics.Debug.WriteLine("stop_running_questions().3 "+e.ToString());
			}
		}
        #region private
        /// <summary>
        /// Largest frame, in bytes, that CheckCRC accepts: 8 header bytes plus 56 payload bytes.
        /// </summary>
        private int frame_size = 64;

        /// <summary>
        /// Last frame that passed the checksum; current_frame_nr and max_frames read it.
        /// </summary>
        private header_c frame;

        /// <summary>
        /// Keeps two running sums modulo 251 over size bytes starting at offset, the first sum
        /// starting at 1; the expected value is the first sum times 256 plus the second. The bytes
        /// 1 and 2 give sums 4 and 6, so 1030.
        /// </summary>
        private bool CheckCRC(int RecCRC, int offset, 
            int size, byte[] head)
        {
            // A size above frame_size, or a negative one, fails at once rather than reading past
            // the frame.
            if (size > frame_size || size < 0) return false;

            bool return_value = false;
            uint old = 1;
            uint current = 0;

            for (int i = offset; i < size + offset; i++)
            {
                old = (old + head[i]) % 251;
                current = (old + current) % 251;
            }
            old <<= 8;
            old += (current & 0xFF);
            if (RecCRC == old) return_value = true;
            return return_value;
        }

        /// <summary>
        /// Builds a port with the link's settings only when the field is null; the error itself is
        /// not otherwise handled.
        /// </summary>
        private void handle_errors(object sender, SerialErrorReceivedEventArgs e)
        {
            if (usb_link == null)
            {
                usb_link = new SerialPort(comport, 9600, Parity.Odd, 8, StopBits.Two);
            }

        }

        private void reset_serialport(object sender, EventArgs e)
        {
            if (usb_link == null)
            {
                usb_link = new SerialPort(comport, 9600, Parity.Odd, 8, StopBits.Two);
            }
        }

		/// <summary>
		/// Reads one byte at a time into data at rx_index until a frame is complete, the port
		/// closes, cancellation is seen or a read fails. Every exit inside the loop leaves the pack
		/// in e.Result; a cancellation caught by the loop test ends without a result.
		/// </summary>
		private static void reader_DoWork(object sender, DoWorkEventArgs e)
		{
            // internalized variables.
			thread_pack datapack = e.Argument as thread_pack;
			BackgroundWorker worker = sender as BackgroundWorker;

			while (!worker.CancellationPending && !datapack.end_thread)
			{
				try
				{
					// ReadByte honours the port's ReadTimeout (1000 ms in get_log); a timeout ends
					// this pass with the partial pack, marked timed out, as result: the unit has
					// stopped sending, so the completion handler ends the read loop.
					datapack.data[datapack.rx_index] = (byte)datapack.port.ReadByte();
				}
				catch (System.TimeoutException)
				{
					datapack.timedOut = true;
					e.Result = datapack;
					Debug.WriteLine("reader Timeout");
					return;
				}
				catch (System.InvalidOperationException)
				{
					// Reading a closed port lands here; the completion handler then finds the port
					// closed and stops.
					e.Result = datapack;
					return;
				}
				catch (Exception t)
				{
					// Any other failure sets end_thread, which the completion handler treats as
					// the end of the exchange.
					Debug.WriteLine("reader_DoWork: "+t.Message.ToString()+"\n");
					datapack.end_thread = true;
					e.Result = datapack;
					return;
				}

				// always check after a readbyte and before anything else for cancel.
				if (worker.CancellationPending)
				{
					e.Result = datapack;
					e.Cancel = true;
					if (datapack.port.IsOpen)
					{
						datapack.port.Close();
					}
					return;
				}

				// check for closed port.
				if (!datapack.port.IsOpen)
				{
					e.Result = datapack;
					e.Cancel = true;
					return;
				}

				// The frame is complete once the 8 header bytes are in and the index reaches the
				// low size byte less one. With size 64 the pass ends after byte 63, so 64 bytes in
				// all. The guard of 8 ensures data[2] already holds this frame's size byte.
				if (datapack.rx_index >= 8 && datapack.rx_index >= datapack.data[2] - 1)
				{
					datapack.rx_index = 0;
					e.Result = datapack;
					return;
				}

				datapack.rx_index++;
				// The buffer holds 100 bytes; wrapping keeps an overlong stream inside it.
				if (datapack.rx_index >= 100) datapack.rx_index = 0;
			}
		}

		/// <summary>
		/// Drives a log transfer: each completed read is checked, stored and acknowledged, and the
		/// reader is then restarted on the same pack for the next frame.
		/// </summary>
		private void reader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A cancelled worker has no result to read: Result throws then.
			thread_pack datapack = e.Cancelled ? null : e.Result as thread_pack;

			try
			{
				// A read timeout or a cancellation ends the transfer and detaches this handler, so
				// the next request has to attach it again.
				if (e.Cancelled || datapack.timedOut)
				{
					reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);
					return;
				}
				// the worker will only set 'e.Cancedled' when something abnormal has happened or
				// an exception has been thrown.
				if (e.Cancelled || !datapack.port.IsOpen || datapack.end_thread)
				{
					reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(reader_RunWorkerCompleted);
					return;
				}

				// Bytes after the frame are dropped, so the next read starts at the first byte of
				// a frame.
				datapack.port.DiscardInBuffer();

				// The checksum covers size-2 bytes from byte 2; with size 64, that is bytes 2 to
				// 63.
				if (!datapack.timedOut && CheckCRC((datapack.data[0] << 8) + datapack.data[1], 2, datapack.data[2] + (datapack.data[3] << 8) - 2, datapack.data))
				{
					frame = new header_c();
					frame.chk_sum_a = datapack.data[0];
					frame.chk_sum_b = datapack.data[1];

					frame.head = new header_c.head_c();
					frame.head.size = datapack.data[2] + (datapack.data[3] << 8);
					
					// these variables are the only "intelligence" in this whole protocol. without them it is "dumb".
					frame.head.frame_count = datapack.data[4] + (datapack.data[5] << 8);
					frame.head.frame_max_count = datapack.data[6] + (datapack.data[7]<<8);
					
					frame.buffer = new byte[56];
					System.Array.Copy(datapack.data, 8, frame.buffer, 0, 56);

					// Frame 0 starts a new transfer: the previous array is replaced by one sized
					// to this frame's limit.
					if (frame.head.frame_count == 0)
					{
						if (all_frames != null) all_frames = null;
						all_frames = new header_c[frame.head.frame_max_count];
					}

					all_frames[frame.head.frame_count] = frame;

// PACK AND SEND THE REPLY!
					send[0] = 0x00;
					send[1] = (byte)'G'; // G for good...
					// The ack carries only the low byte of the frame size.
					send[2] = (byte)frame.head.size;
					send[3] = 0xFC;

					thread_pack writer_pack = new thread_pack {port = usb_link, data = send, rx_index = rx_ptr, end_thread = true};
					try
					{
						write_command(writer_pack);
					}
					catch (Exception t)
					{
						Debug.WriteLine("reader_RunWorkerCompleted: "+t.Message.ToString()+"\n");
					}

					// After the last frame the reader is not restarted, and raising frame_count
					// makes current_frame_nr equal max_frames.
					if (frame.head.frame_count+1 == frame.head.frame_max_count)
					{
						//This is the last frame, set up for end of loop.
						frame.head.frame_count++;
					}
					else
						reader.RunWorkerAsync(datapack);
				}
				else // else ask for this block again.
				{
					// A bad or incomplete frame gets a 'b' reply and the reader is restarted on
					// the same pack to receive it again, from data[0].
					datapack.timedOut = false;
					datapack.rx_index = 0;
					// Ask for current block.
					send[0] = 0x00;
					send[1] = (byte)'b'; // b for bad...
					send[2] = 0;
					send[3] = 0xFC;

					thread_pack writer_pack = new thread_pack {port = usb_link, data = send, rx_index = rx_ptr, end_thread = true, timedOut = false};

					try
					{
						writer.RunWorkerAsync(writer_pack);
					}
					catch (Exception t)
					{
						Debug.WriteLine("reader_RunWorkerCompleted2: "+t.Message.ToString()+"\n");
					}
					try 
					{
						reader.RunWorkerAsync(datapack);
					}
					catch (Exception t)
					{
						Debug.WriteLine("reader_RunWorkerCompleted3: "+t.Message.ToString()+"\n");
					}
				}
			}
			catch (Exception t)
			{
				Debug.WriteLine("reader_RunWorkerCompleted4: "+t.Message.ToString()+"\n");
			}
		}

		// The writer stays busy for 30 ms after each ack; a command that comes sooner (an abort,
		// or the ack of a short last frame) is written directly, or it never reaches the unit.
		private void write_command(thread_pack writer_pack)
		{
			// A direct write skips the 12-byte check and the wait in writer_DoWork.
			if (writer.IsBusy)
				usb_link.Write(writer_pack.data, 0, 4);
			else
				writer.RunWorkerAsync(writer_pack);
		}

		/// <summary>
		/// Handles the version reply. On a failed checksum the reader is restarted on the same pack
		/// without any reply to the unit, because the repeating writer keeps asking.
		/// </summary>
		private void set_version_string(object sender, RunWorkerCompletedEventArgs e)
		{
			// A cancelled worker has no result to read: Result throws then.
			thread_pack datapack = e.Cancelled ? null : e.Result as thread_pack;
			try
			{
				// the worker will only set 'e.Cancedled' when something abnormal has happened or
				// an exception has been thrown.
				if (e.Cancelled || !datapack.port.IsOpen || datapack.end_thread)
				{
					reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(set_version_string);
					return;
				}
				if (CheckCRC((datapack.data[0] << 8) + datapack.data[1], 2, 
						 datapack.data[2] + (datapack.data[3] << 8) - 2, datapack.data))
				{
					float version_number;
					// Bytes 8 and 9 hold the version times 100, high byte first: 300 gives 3.00 -
					// 0.05 = 2.95, then formatted by "F".
					version_number = (datapack.data[8] << 8) + datapack.data[9];
					version_number /= 100.0f;
					version_number -= 0.05f;
					// Byte 10 picks the type name and is expected to be 1 to 3.
					version = handy_types[datapack.data[10]-1] + " V." + version_number.ToString("F");
					reader.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(set_version_string);
					// Closing the port also stops the writer repeating the question: its next
					// write fails and the run ends.
					datapack.port.Close();
				}
				else // else ask for this block again.
				{
					try 
					{
						datapack.port.DiscardInBuffer();
						reader.RunWorkerAsync(datapack);
					}
					catch (Exception t)
					{
						Debug.WriteLine("set_version_string: "+t.Message.ToString()+"\n");
					}
				}
			}
			catch (Exception t)
			{
				Debug.WriteLine("set_version_string2: "+t.Message.ToString()+"\n");
			}
		}

		/// <summary>
		/// Writes the command unless 12 or more bytes (three commands) still wait in the output
		/// buffer, then stays busy for up to ten 30 ms sleeps. A one-shot pack or a cancellation
		/// ends the wait after the first sleep and marks the run cancelled.
		/// </summary>
		private static void writer_DoWork(object sender, DoWorkEventArgs e)
		{
			thread_pack datapack = e.Argument as thread_pack;
			BackgroundWorker worker = sender as BackgroundWorker;
			
			try
			{
				if (datapack.port.BytesToWrite < 12)
					datapack.port.Write(datapack.data, 0, 4);
			}
// tried catching only what we can actually throw in above code, but few new exceptions
// appered after that, so catch them all for now.
			catch
			{
				// A failed write marks the pack finished and closes the port, which ends any
				// repeating and makes the reader's next read fail.
				datapack.end_thread = true;
				try
				{
					datapack.port.Close();
				}
				catch (Exception t)
				{
					Debug.WriteLine("writer_DoWork: "+t.Message.ToString()+"\n");
				}
			}

			for (int i = 0; i < 10; ++i )
			{
				Thread.Sleep(30);

				if (worker.CancellationPending || datapack.end_thread)
				{
					e.Cancel = true;
					datapack.end_thread = true;
					break;
				}
			}

			e.Result = datapack;
		}

		/// <summary>
		/// Restarts the writer on the same pack after a full 300 ms wait, so a command with
		/// end_thread false repeats. A cancelled run, a closed port or a finished pack detaches
		/// this handler, which get_handy_version attaches again.
		/// </summary>
		private void writer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				// the old worker has completed, but a new one would not have been created yet.
				writer.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(writer_RunWorkerCompleted);
				return;
			}
	
			thread_pack datapack = e.Result as thread_pack;
			if (!(datapack.port.IsOpen) || datapack.end_thread)
			{
				// the worker will only set 'e.Cancedled' when something abnormal has happened or
				// an exception has been thrown.
				writer.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(writer_RunWorkerCompleted);
				return;
			}
			try
			{
				writer.RunWorkerAsync(datapack);
			}
			catch
			{
				// port closed...
				try
				{
					usb_link.Close();
				}
				catch (Exception t)
				{
					Debug.WriteLine("writer_RunWorkerCompleted: "+t.Message.ToString()+"\n");
				}
			}
		}
        #endregion
    }
}
