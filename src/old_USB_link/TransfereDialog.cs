using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using USB_link.BusinessLogicLayer;

namespace old_USB_link
{
    /// <summary>
    /// Receives the flash image of an older unit over Polaris_Cradle. Packet 0 describes the memory
    /// (header offset, image length), packets 1..K carry the image 12 bytes each; every packet is a
    /// number, 24 nibbles and a check byte. ErrorMsg is "" when the dialog may be shown and again
    /// when the whole image came in.
    /// </summary>
    class TransfereDialog : Form
    {
        #region Public results
        public string ErrorMsg = "";
        public byte[] FlashMemmory = null;
        public byte HeaderOffSet = 0;
        /// <summary>
        /// 0 waking, 1 receiving, 2 received, 3 no port, 4 port not opened, 5 cancelled (no
        /// failure: what came before still counts), 6 the unit stopped answering.
        /// </summary>
        public string[] msg;
        #endregion

        #region Private parameters
        private const int PACKET_SIZE = 26;     // number, 24 nibbles, check byte
        private const int MAX_TIMEOUTS = 5;

        private Hashtable SprogMsgTabel = new Hashtable();
        private Hashtable SprogIntefaceTabel = new Hashtable();
        private Polaris_Cradle cradle = null;
        private bool Debugging = false;
        private bool finished = false;

        private byte[] image = null;
        private int packets_in_image = 0;
        private int next_packet = 0;
        private int timeouts_in_row = 0;
        #endregion

        #region Controls
        private ProgressBar progressBar;
        private Label statusLabel;
        private Label ackLabel;
        private Button cancelButton;
        #endregion

        public TransfereDialog(bool Debugging)
        {
            this.Debugging = Debugging;
            Create_International_Interface();
            msg = get_language_table(SprogMsgTabel);
            InitializeComponent();
            // The cradle's events come from a worker thread and are handed to this window's thread,
            // so the window needs its handle before the link is opened.
            CreateHandle();

            string port = USB_link.Properties.Settings.Default.comPort;
            if (port == "Auto")
            {
                port = UsbPortHandling.GetUsbConnectedPortNummerFraComputer();
            }
            if (port == null || port.Trim() == "")
            {
                ErrorMsg = msg[3];
                finished = true;
                return;
            }

            try
            {
                cradle = new Polaris_Cradle(port);
                cradle.Polaris_Cradle_ReceiveEvent += new Polaris_Cradle.Polaris_Cradle_ReceiveHandler(cradle_ReceiveEvent);
                cradle.Polaris_Cradle_TimeOutEvent += new Polaris_Cradle.Polaris_Cradle_TimeoutHandler(cradle_TimeOutEvent);
                // The time-out is set before the reader starts, so its first read cannot block for good.
                cradle.EnableTimeOut(2000);
                cradle.Start_Communcation();
                cradle.SendLineStrength();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("TransfereDialog: " + ex.Message.ToString());
                ErrorMsg = msg[4] + ex.Message;
                finished = true;
                if (cradle != null)
                    cradle.CloseComPort();
            }
        }

        #region Link events
        // Worker thread: the cradle reuses its buffer, so the packet is copied before it is handed on.
        private void cradle_ReceiveEvent(Polaris_Cradle_EventArgs e)
        {
            byte[] packet = new byte[e.Size];
            Array.Copy(e.Buffer, packet, e.Size);
            BeginInvoke(new Action<byte[]>(Packet_Received), packet);
        }

        private void cradle_TimeOutEvent(Polaris_Cradle_EventArgs e)
        {
            BeginInvoke(new Action(TimeOut_Received));
        }

        private void Packet_Received(byte[] packet)
        {
            if (finished) return;
            timeouts_in_row = 0;

            byte expected = (byte)(next_packet % 100);
            if (!Packet_Ok(packet, expected))
            {
                cradle.Bad_Ack(expected);
                Show_Counts();
                return;
            }

            byte[] data = new byte[12];
            for (int i = 0; i < 12; i++)
            {
                data[i] = (byte)((packet[1 + 2 * i] << 4) | packet[2 + 2 * i]);
            }

            if (next_packet == 0)
            {
                HeaderOffSet = data[0];
                int length = data[1] + (data[2] << 8) + (data[3] << 16) + (data[4] << 24);
                image = new byte[length];
                packets_in_image = (length + 11) / 12;
                progressBar.Maximum = packets_in_image + 1;
                statusLabel.Text = msg[1];
            }
            else
            {
                int start = (next_packet - 1) * 12;
                Array.Copy(data, 0, image, start, Math.Min(12, image.Length - start));
            }

            cradle.Good_Ack(expected);
            next_packet++;
            progressBar.Value = next_packet;
            Show_Counts();

            if (next_packet > packets_in_image)
            {
                statusLabel.Text = msg[2];
                FlashMemmory = (image.Length > 0) ? image : null;
                End_Transfer("");
            }
        }

        private bool Packet_Ok(byte[] packet, byte expected)
        {
            if (packet.Length != PACKET_SIZE || packet[0] != expected) return false;

            int sum = 0;
            for (int i = 0; i < PACKET_SIZE - 1; i++)
            {
                if (i > 0 && packet[i] > 0x0F) return false;
                sum += packet[i];
            }
            return (sum % 251) == packet[PACKET_SIZE - 1];
        }

        private void TimeOut_Received()
        {
            if (finished) return;

            timeouts_in_row++;
            if (timeouts_in_row >= MAX_TIMEOUTS)
            {
                FlashMemmory = null;
                End_Transfer(msg[6]);
                return;
            }
            // The part of a packet read before the pause is dropped, and the unit sends it again.
            cradle.ClearReceiveBuffer();
            cradle.Bad_Ack((byte)(next_packet % 100));
            Show_Counts();
        }
        #endregion

        #region Cancel and close
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Cancel_Transfer();
        }

        private void TransfereDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Cancel_Transfer();
        }

        /// <summary>
        /// Tells the unit to stop and keeps the whole records received so far, closed by an erased
        /// (0xFF) record as the unit's flash would be, so Polaris_Flash_Reader reads up to the last one.
        /// </summary>
        private void Cancel_Transfer()
        {
            if (finished) return;

            try
            {
                cradle.Bad_Ack();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Cancel_Transfer: " + ex.Message.ToString());
            }

            int whole = Whole_Records_Length(next_packet > 0 ? Math.Min((next_packet - 1) * 12, image.Length) : 0);
            bool has_records = whole > ((HeaderOffSet == 0) ? 8 : 0);
            FlashMemmory = null;
            if (has_records)
            {
                FlashMemmory = new byte[whole + 12];
                Array.Copy(image, FlashMemmory, whole);
                for (int i = whole; i < FlashMemmory.Length; i++) FlashMemmory[i] = 0xFF;
            }
            End_Transfer(msg[5]);
        }

        // The longest part of the received bytes that ends where a record ends, in the page layout
        // Polaris_Flash_Reader reads (8-byte page header, then 12-byte records).
        private int Whole_Records_Length(int received)
        {
            for (int length = received; length > 0; length--)
            {
                int page_pos = (HeaderOffSet == 0) ? length % 512 : (length + 8 + HeaderOffSet * 12) % 512;
                if (page_pos == 0 || (page_pos >= 8 && (page_pos - 8) % 12 == 0))
                    return length;
            }
            return 0;
        }

        private void End_Transfer(string error)
        {
            finished = true;
            ErrorMsg = error;
            if (cradle != null)
                cradle.CloseComPort();
            Close();
        }
        #endregion

        #region Language
        private void Show_Counts()
        {
            if (Debugging)
            {
                string[] sprog = get_language_table(SprogIntefaceTabel);
                ackLabel.Text = sprog[2] + cradle.Good_ack + "   " + sprog[3] + cradle.Bad_ack + "   " + sprog[4] + cradle.Receivs;
            }
        }

        private string[] get_language_table(Hashtable table)
        {
            string lang = USB_link.Properties.Settings.Default.Languag.ToString();
            if (table.ContainsKey(lang))
                return (string[])table[lang];
            return (string[])table["en-GB"];
        }

        private void Create_International_Interface()
        {
            string[] enInterface = { "Receive log", "Cancel", "Good acks: ", "Bad acks: ", "Receives: " };
            SprogIntefaceTabel.Add("en-GB", enInterface);

            string[] enMsg = { "Waking the unit...",
                               "Receiving log...",
                               "Log received.",
                               "No port for the USB link is set or found.",
                               "The port could not be opened: ",
                               "Transfer cancelled.",
                               "The unit stopped answering." };
            SprogMsgTabel.Add("en-GB", enMsg);
        }
        #endregion

        #region Form layout
        private void InitializeComponent()
        {
            string[] sprog = get_language_table(SprogIntefaceTabel);

            this.progressBar = new ProgressBar();
            this.statusLabel = new Label();
            this.ackLabel = new Label();
            this.cancelButton = new Button();
            this.SuspendLayout();

            this.statusLabel.Location = new Point(12, 12);
            this.statusLabel.Size = new Size(320, 20);
            this.statusLabel.Text = msg[0];

            this.progressBar.Location = new Point(12, 36);
            this.progressBar.Size = new Size(320, 20);

            this.ackLabel.Location = new Point(12, 62);
            this.ackLabel.Size = new Size(320, 20);
            this.ackLabel.Visible = Debugging;

            this.cancelButton.Location = new Point(257, 88);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = sprog[1];
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

            this.Text = sprog[0];
            this.ClientSize = new Size(344, 125);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.ackLabel);
            this.Controls.Add(this.cancelButton);
            this.CancelButton = this.cancelButton;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.TransfereDialog_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
