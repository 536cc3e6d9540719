using System;
using System.IO.Ports;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace old_USB_link
{
    /// <summary>
    /// Carries one received frame or a timeout snapshot. Buffer is the cradle's own receive array
    /// and is reused for the next frame, so a handler has to read it before the reader stores more
    /// bytes.
    /// </summary>
    class Polaris_Cradle_EventArgs
    {
        private int size;
        private byte[] buffer;

        public int Size
        {
            get { return size; }
        }
        public byte[] Buffer
        {
            get { return buffer; }
        }
        public Polaris_Cradle_EventArgs(int BufSize, byte[] RecBufPtr)
        {
            size   = BufSize;
            buffer = RecBufPtr;
        }
    }

    //####################### FOR COMUNICATION WITH POLARIS Cradle ############################
    class Polaris_Cradle
    {
        /// <summary>
        /// Both events are raised from the reader's DoWork, so handlers run on a worker thread, not
        /// the UI thread.
        /// </summary>
        public delegate void Polaris_Cradle_ReceiveHandler(Polaris_Cradle_EventArgs e);
        public event Polaris_Cradle_ReceiveHandler Polaris_Cradle_ReceiveEvent;
        public delegate void Polaris_Cradle_TimeoutHandler(Polaris_Cradle_EventArgs e);
        public event Polaris_Cradle_TimeoutHandler Polaris_Cradle_TimeOutEvent;

        SerialPort Polaris_ComPort = null;
        /// <summary>
        /// Until EnableTimeOut(int) stores a value, the parameterless EnableTimeOut leaves reads
        /// blocking.
        /// </summary>
        int TimeOutMemmory = SerialPort.InfiniteTimeout;

        // for the receive buffer
        int ReceiveSize = 0;
        /// <summary>
        /// Holds one frame up to the 252 terminator. After 30 bytes without a terminator the count
        /// wraps to 0 and the earlier bytes get overwritten.
        /// </summary>
        byte[] ReceiveBuffer = new byte[30];
        
        // to measure if high line strength is a problem
        int com_thershold = 8;
        public int Com_Thershold
        {
            get { return com_thershold; }
            set { com_thershold = value; }
        }

        private BackgroundWorker MeasureSignal = null;
        private BackgroundWorker Polaris_Reader = null;

        public long Bad_ack = 0;
        public long Good_ack = 0;
        public long Receivs = 0;



        public Polaris_Cradle(string com)
        {
            SetupSerialPort(com);
            SetupBackgroundWorker();
        }
        ~Polaris_Cradle()
        {
            CloseComPort();
        }

        public void Start_Communcation()
        {
            // The port is opened before the reader starts because ReadByte needs an open port.
            Polaris_ComPort.Open();
            Polaris_Reader.RunWorkerAsync();
        }
        /// <summary>
        /// True while bytes are still queued in the driver's output buffer.
        /// </summary>
        public bool Sending()
        {
            bool ret = true;
            if (Polaris_ComPort.BytesToWrite == 0) ret = false;
            return ret;
        }

        /// <summary>
        /// Starts the line test. A test that has ended leaves its worker disposed and null, so it
        /// is rebuilt here; SetupBackgroundWorker only creates workers that are null.
        /// </summary>
        public void SendLineStrength()
        {
            // sets up new background worker if it does not exist
            if (MeasureSignal == null)
            {
                SetupBackgroundWorker();
            }
            
            // runs worker async if it is not busy
            if(!MeasureSignal.IsBusy)
                MeasureSignal.RunWorkerAsync();
        }

        /// <summary>
        /// WriteLine appends NewLine, so this sends "_m~". Every ack re-arms the stored read
        /// timeout.
        /// </summary>
        public void Good_Ack()
        {
            Good_ack++;
            Polaris_ComPort.WriteLine("_m");
            EnableTimeOut();
        }
        public void Good_Ack(byte PackNr)
        {
            Good_ack++;
            // Same framing as the text ack: 0x5F is '_' and 0x7E is '~', the NewLine terminator,
            // with the packet number between them.
            byte[] send = { 0x5F, PackNr, 0x7E};
            Polaris_ComPort.Write(send, 0, 3);
            EnableTimeOut();
        }

        public void Bad_Ack()
        {
            Bad_ack++;
            Polaris_ComPort.WriteLine("_f");
            EnableTimeOut();
        }
        public void Bad_Ack(byte PackNr)
        {
            Bad_ack++;
            // 0x66 is 'f', as in "_f", placed after the packet number.
            byte[] send = { 0x5F, PackNr, 0x66, 0x7E};
            Polaris_ComPort.Write(send, 0, 4);
            EnableTimeOut();
        }

        public void ClearReceiveBuffer()
        {
            ReceiveSize = 0;
        }
        /// <summary>
        /// Workers are cancelled before the port closes. The reader's restart checks for a null
        /// port, so nulling it ends the read loop. A second call with the port already null lands
        /// in the NullReferenceException catch.
        /// </summary>
        public void CloseComPort()
        {
            // close all background workers
            try
            {
                Polaris_Reader.CancelAsync();
                if(MeasureSignal != null)
                    MeasureSignal.CancelAsync();
            }catch(Exception ex){
                System.Diagnostics.Debug.WriteLine("CloseComPort(): " + ex.Message.ToString());
            }
            // closes serial port
            try
            {
                if (Polaris_ComPort.IsOpen)
                {
                    Polaris_ComPort.Close();
                }
                Polaris_ComPort.Dispose();
                Polaris_ComPort = null;
            }catch(NullReferenceException){
                // do nothing: this is because the serial port is null in first iteration
                System.Diagnostics.Debug.WriteLine("CloseComPort2: i'm ok");
            }catch(Exception ex){
                System.Diagnostics.Debug.WriteLine("CloseComPort()2: " + ex.Message.ToString());
            }
        }

        public void EnableTimeOut(int milliseconds)
        {
            Polaris_ComPort.ReadTimeout = milliseconds;
            TimeOutMemmory = milliseconds;
        }

        public void EnableTimeOut()
        {
            Polaris_ComPort.ReadTimeout = TimeOutMemmory;
        }

        public void DisableTimeOut()
        {
            Polaris_ComPort.ReadTimeout = SerialPort.InfiniteTimeout;
        }

        private void SetupSerialPort(string ComPort)
        {
            // 9600 baud, 8 data bits, odd parity, two stop bits; the cradle has to use the same
            // settings.
            Polaris_ComPort = new SerialPort(ComPort, 9600, Parity.Odd, 8, StopBits.Two);
            Polaris_ComPort.NewLine = "~";
            // A byte with a parity error is delivered as 0xFF instead of the value received.
            // Mono's SerialPort has no ParityReplace; there the driver's byte is delivered.
            try
            {
                Polaris_ComPort.ParityReplace = 0xff;
            }
            catch (NotImplementedException)
            {
            }
        }
        private void SetupBackgroundWorker()
        {
            if (Polaris_Reader == null)
            {
                Polaris_Reader = new BackgroundWorker();
                Polaris_Reader.WorkerSupportsCancellation = true;
                Polaris_Reader.DoWork += new DoWorkEventHandler(Polaris_Reader_DoWork);
                Polaris_Reader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Polaris_Reader_RunWorkerCompleted);
            }
            if (MeasureSignal == null)
            {
                MeasureSignal = new BackgroundWorker();
                MeasureSignal.WorkerSupportsCancellation = true;
                MeasureSignal.DoWork += new DoWorkEventHandler(MeasureSignal_Send);
                MeasureSignal.RunWorkerCompleted += new RunWorkerCompletedEventHandler(MeasureSignal_RunWorkerCompleted);
            }
        }

        // this is only called when the Background Thread starts
        void Polaris_Reader_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each run reads exactly one byte. RunWorkerCompleted starts the next run, so the read
            // loop is a chain of worker runs.
            try
            {
                ReceiveBuffer[ReceiveSize] = (byte)Polaris_ComPort.ReadByte();
            }
            // this is to excpet if time out is enabled
            catch (TimeoutException)
            {
                // A timeout reports the partial frame and leaves ReceiveSize unchanged, so the
                // next run keeps filling after it.
                Dispatch_TimeOutEvent();
                return;
            }
            catch (InvalidOperationException)
            {
                if (Polaris_Reader != null)
                    Polaris_Reader.CancelAsync();
            }
            catch (Exception ex)
            {
                // A failed read on an open port stores no byte and ends the run uncancelled,
                // so the next run reads again.
                Debug.WriteLine("CloseComPort(): " + ex.Message.ToString() + "\n");
                return;
            }

            // in case the reserver has detected that the com port has been set to null, or the
            // port is closed: the run ends cancelled, so it is not restarted
            if ((Polaris_ComPort == null) || (Polaris_Reader.CancellationPending))
            {
                if (Polaris_Reader != null)
                    Polaris_Reader.CancelAsync();
                e.Cancel = true;
            }
            else if (ReceiveBuffer[ReceiveSize] == 252)
            {
                // 252 ends a frame: stop the timeout and the line test, drop unsent test bytes,
                // then report. ReceiveSize is reset only after dispatch, so Size excludes the
                // terminator. Example: 5 data bytes followed by 252 give Size 5.
                DisableTimeOut();
                if(MeasureSignal != null)
                    MeasureSignal.CancelAsync();
                Polaris_ComPort.DiscardOutBuffer();
                Dispatch_ReceiveEvent();
                ReceiveSize = 0;
                Receivs++;
            }
            else
            {
                ReceiveSize++;
                if (ReceiveSize == 30) ClearReceiveBuffer();
            }

        }

        // when te function DoWork has ended run it again, unless the
        // reserver has been cancelled
        void Polaris_Reader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Restart unless the port is null or the run ended cancelled.
            if (e.Cancelled || (Polaris_ComPort == null))
            {
            }
            else
                Polaris_Reader.RunWorkerAsync();
        }

        // the measure com is to search if the line strength is too high. this
        // will stop the reserver (if there is a delay between them)
        void MeasureSignal_Send(object sender, DoWorkEventArgs e)
        {
            // 'U' is 0x55, alternating ones and zeros, sent in bursts of five. This repeats until
            // the reader has buffered a byte.
            try
            {
                if (Polaris_ComPort != null)
                {
                    Polaris_ComPort.Write("UUUUU");
                    // A frame's end cancels the test (the reader's count is 0 again then), so
                    // the run reports it cancelled.
                    e.Cancel = MeasureSignal.CancellationPending;
                }
                else
                {
                    // With no port, the handler unhooks itself and marks the run cancelled, so the
                    // completed handler disposes the worker.
                    MeasureSignal.DoWork -= new DoWorkEventHandler(MeasureSignal_Send);
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("MeasureSignal_Send(): " + ex.Message.ToString());
            }
        }

        // similar to the other run completed
        void MeasureSignal_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The test stops when cancelled or once at least one byte has been received; otherwise
            // it sends again at once.
            if (e.Cancelled || (ReceiveSize > 0))
            {
                MeasureSignal.Dispose();
                MeasureSignal = null;
            }
            else
                MeasureSignal.RunWorkerAsync();
        }

        // dispatch funtions
        private void Dispatch_ReceiveEvent()
        {
            if (Polaris_Cradle_ReceiveEvent != null)
            {
                // create a new args variable
                Polaris_Cradle_EventArgs args = new Polaris_Cradle_EventArgs(ReceiveSize, ReceiveBuffer);

                Polaris_Cradle_ReceiveEvent(args);
            }
        }
        private void Dispatch_TimeOutEvent()
        {
            if (Polaris_Cradle_TimeOutEvent != null)
            {
                // create a new args variable
                Polaris_Cradle_EventArgs args = new Polaris_Cradle_EventArgs(ReceiveSize, ReceiveBuffer);

                Polaris_Cradle_TimeOutEvent(args);
            }
        }
        

    }
}
