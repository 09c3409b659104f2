/*
 * Runs a tray-resident window that reads a card through AppDll and also serves those reads to
 * local WebSocket clients. Form1_Load starts the server on the loopback address and stores the
 * form in _form. Each incoming message "0" or "1" is marshalled onto the window thread with
 * Invoke, where Do_Read_Card_For_Register or Do_Read_Card calls the reader, fills the read-only
 * text boxes, logs, and returns JSON that the handler sends back. The 读卡 button runs the same
 * Do_Read_Card but discards its JSON. Closing the window hides it to the tray, and the tray menu's
 * exit item ends the program.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using NLog;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ReadCard
{
    public partial class Form1 : Form
    {
        #region setting  
        private static readonly NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The WebSocket handler has no form reference of its own, so it runs reads on this
        /// instance; Form1_Load assigns it right after starting the server.
        /// </summary>
        static Form1 _form = null;

        private static WebSocketServer _ws = null;

        /// <summary>
        /// Null properties are dropped from the JSON, so a CardsType reply carries only CardType
        /// and CardNo, the two fields Do_Read_Card sets.
        /// </summary>
        private static readonly JsonSerializerSettings Jss = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// websocket-sharp creates one ScannerHandler per session and calls it on its own threads;
        /// the message text picks which read to run, and Send replies to that session alone.
        /// </summary>
        private class ScannerHandler : WebSocketBehavior
        {

            protected override void OnMessage(MessageEventArgs e)
            {
                var data = e.Data;
              
                // Only "0" and "1" trigger a read; "2" and any other text are ignored with no
                // reply.
                switch (data)
                {
                    case "0": //读卡
                        // Reads run on the window's thread, one at a time, as the 读卡 button's do.
                        var registerJson = (string)Form1._form.Invoke(new Func<string>(Form1._form.Do_Read_Card_For_Register));
                        // A failed read returns null, so the client receives nothing rather than
                        // an error message.
                        if (registerJson != null)
                        {
                            Send(registerJson);
                        }

                        break;
                    case "1": //读卡
                        // Same path as "0", but this returns the short CardsType JSON instead of
                        // the registration record.
                        var cardJson = (string)Form1._form.Invoke(new Func<string>(Form1._form.Do_Read_Card));
                        if (cardJson != null)
                        {
                            Send(cardJson);
                        }
                        break;
                    case "2":
                        break;
                }
            }
        }
        public Form1()
        {
            InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            WebSocket();
            
            this.StartPosition = FormStartPosition.CenterScreen;
            // Centres the window by hand in the primary screen's working area; for example, a
            // 300-pixel-wide form on a 1920-pixel area gets x = (1920 - 300) / 2 = 810.
            this.Location =
                new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);
            _form = this;
            
        }

        #endregion
        //注册读卡
        private string Do_Read_Card_For_Register()
        {
            string cardJson =null;
            // The reader writes into these fixed-capacity buffers: up to 128 characters of card
            // data and 500 of error text.
            var cardReadCardInfo = new StringBuilder(128);
            var cardErrMsg = new StringBuilder(500);
            // Zero means success; any other code is looked up in the else branch to get readable
            // text.
            int errCode = AppDll.CardReadCardInfo(cardReadCardInfo);

            if (errCode == 0)
            {
                logger.Info("读卡结果: " + cardReadCardInfo);
                logPrint.AppendText("读卡结果: " + cardReadCardInfo + Environment.NewLine);
               
                
                // The card data is pipe-separated: citizen card number, name, ID number, card-type
                // code, gender code, card number. Fewer than six fields raises
                // IndexOutOfRangeException, which Invoke rethrows on the calling WebSocket thread.
                var readCard = cardReadCardInfo.ToString().Split('|');
                this.citizenCardNo.Text = readCard[0];
                this.name.Text = readCard[1];
                this.idCardNo.Text = readCard[2];
                this.cardType.Text = getCardType(readCard[3]);
                this.gender.Text = getGender(readCard[4]);
                this.cardNo.Text = readCard[5];
               
             
                // The birth date comes from characters 6-13 of the ID number, so
                // "XXXXXX19900307XXXX" gives "1990-03-07"; a number shorter than 14 characters
                // yields an empty string.
                var birthStr = readCard[2].Length < 14 ? "" : readCard[2].Substring(6, 4) + "-" + readCard[2].Substring(10, 2) + "-" + readCard[2].Substring(12, 2);
                // The card number fills Barcode, ReaderAccount and CardNo alike. Unlike getGender,
                // Sex maps only "1" to 男 and every other code to 女.
                RegisterInfo info = new RegisterInfo
                {
                    Barcode = readCard[5],
                    ReaderAccount = readCard[5],
                    CardNo = readCard[5],
                    Name = readCard[1],
                    IdCardNo = readCard[2],
                    Birthday = birthStr,
                    Sex = readCard[4].Equals("1")? "男" : "女",
                    Type = "2"
                };
                cardJson = JsonConvert.SerializeObject(info, Formatting.Indented, Jss);
                logger.Info("读卡信息：" + Environment.NewLine + cardJson);

            }
            else
            {
                // The error text is both logged and shown with an HH:mm:ss time stamp, and the
                // method then returns null.
                AppDll.CardGetErrMessage(errCode, cardErrMsg);
                var errMsg = cardErrMsg.ToString();
                logger.Info(errMsg);
                logPrint.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": " + errMsg + Environment.NewLine);
            }
            return cardJson;
        }

        private string Do_Read_Card()
        {
            logger.Info("开始读卡 ... ..." + Environment.NewLine);
            string cardJson = null;
            var cardReadCardInfo = new StringBuilder(128);
            var cardErrMsg = new StringBuilder(500);
            int errCode = AppDll.CardReadCardInfo(cardReadCardInfo);

            if (errCode == 0)
            {
                logger.Info("读卡结果: " + cardReadCardInfo );
                logPrint.AppendText("读卡结果: " + cardReadCardInfo + Environment.NewLine);


                var readCard = cardReadCardInfo.ToString().Split('|');
                this.citizenCardNo.Text = readCard[0];
                this.name.Text = readCard[1];
                this.idCardNo.Text = readCard[2];
                this.cardType.Text = getCardType(readCard[3]);
                this.gender.Text = getGender(readCard[4]);
                this.cardNo.Text = readCard[5];


                // CardType is the constant "1" here, not the card-type code from field 3, which
                // only feeds the text box.
                CardsType card = new CardsType
                {
                    CardType = "1",
                    CardNo = readCard[5],
                };
                cardJson = JsonConvert.SerializeObject(card, Formatting.Indented, Jss);
                logger.Info("读卡信息：" + Environment.NewLine + cardJson);

            }
            else
            {
                AppDll.CardGetErrMessage(errCode, cardErrMsg);
                var errMsg = cardErrMsg.ToString();
                logger.Info(errMsg);
                logPrint.AppendText(DateTime.Now.ToString("HH:mm:ss") + ": " + errMsg + Environment.NewLine);
            }
            return cardJson;
        }



        /// <summary>
        /// The codes "1" and "2" map to male and female text; any other code shows 未知性别 followed by
        /// the raw value, so the value stays visible.
        /// </summary>
        private string getGender(string v)
        {
            string result;
            if ("2".Equals(v))
            {
                result = "女";
            }
            else if ("1".Equals(v))
            {
                result = "男";
            }
            else
            {
                result = "未知性别: " + v;
            }
            return result;

        }


        /// <summary>
        /// Type codes are two-digit strings compared exactly, so "0" does not match "00". Unmatched
        /// codes show 未知证件类型 plus the raw code; for example, "06" becomes "未知证件类型: 06".
        /// </summary>
        private string getCardType(string v)
        {
            string cardType;
            switch (v)
            {
                case "00":
                    cardType = "市民卡";
                    break;
                case "01":
                    cardType = "军官证";
                    break;
                case "02":
                    cardType = "护照";
                    break;
                case "03":
                    cardType = "入境证";
                    break;
                case "04":
                    cardType = "临时身份证";
                    break;
                case "05":
                    cardType = "其他";
                    break;
                case "16":
                    cardType = "港澳台居住证";
                    break;
                default:
                    cardType = "未知证件类型: " + v;
                    break;
            }
            return cardType;
        }
        private static void WebSocket() 
        {
            _ws = new WebSocketServer(System.Net.IPAddress.Loopback, 10);
            // This machine only; a browser page only when the AllowedOrigins setting lists its origin.
            _ws.AddWebSocketService<ScannerHandler>("/a", h => h.OriginValidator = origin =>
                origin == null || Array.IndexOf(Save.GetKey("AllowedOrigins", "").Split(','), origin) >= 0);
            _ws.Start();
            
            Console.WriteLine("WebSocket 启动");
            if (_ws.IsListening)
            {
                Console.WriteLine("Listening on port {0}, and providing WebSocket services:", _ws.Port);
                foreach (var path in _ws.WebSocketServices.Paths)
                    Console.WriteLine("- {0}", path);
            }
        }

        #region menu
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close, such as the title-bar button or Alt+F4, is turned into hiding to
            // the tray; closes from Application.Exit or Windows shutdown go ahead.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            // Minimized is set before hiding because NotifyIcon1_MouseClick only restores a window
            // in that state.
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
        }

        private void OutMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The tray icon is hidden first so it does not linger in the notification area.
                // Application.Exit then closes with reason ApplicationExitCall, which
                // Form1_FormClosing does not cancel.
                this.notifyIcon1.Visible = false;
                this.Close();
                this.Dispose();
                Application.Exit();
            }catch (Exception ex)
            {
                this.notifyIcon1.Visible = false;
                this.Close();
                this.Dispose();
                Application.Exit();
                logger.Error(ex.Message);
            }
        }

        private void NotifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click restores and re-centres the hidden window; a right click is left to the
            // context menu that holds the exit item.
            if (e.Button == MouseButtons.Left)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.Show();
                    this.WindowState = FormWindowState.Normal;
                    this.Activate();
                    this.StartPosition = FormStartPosition.CenterScreen;
                    this.Location =
                        new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2);
                }
            }
        }
        #endregion


  private void clear_print_Click(object sender, EventArgs e)
        {
		   this.logPrint.Text = "";
        }

  private void read_Click(object sender, EventArgs e)
        {
            // The JSON result is discarded; the button only fills the text boxes and the log.
            Do_Read_Card();
        }        
    }

    /// <summary>
    /// This is the reply to message "1". Do_Read_Card never sets the error properties, so Jss
    /// leaves them out of the JSON.
    /// </summary>
    class CardsType
    {
        private string cardType;
        private string cardNo;
		private string cardErrorCode;
        private string cardErrorMsg;
        public string CardType { get => cardType; set => cardType = value; }
        public string CardNo { get => cardNo; set => cardNo = value; }
		public string CardErrorCode { get => cardErrorCode; set => cardErrorCode = value; }
        public string CardErrorMsg { get => cardErrorMsg; set => cardErrorMsg = value; }
    }

    /// <summary>
    /// This is the reply to message "0"; the property names become the JSON keys exactly as
    /// written, for example "IdCardNo".
    /// </summary>
    class RegisterInfo
    {
        private string barcode;
        private string readerAccount;
        private string cardNo;
        private string name;
        private string idCardNo;
        private string birthday;
        private string sex;
        private string type;
        public string Barcode { get => barcode; set => barcode = value; }
        public string ReaderAccount { get => readerAccount; set => readerAccount = value; }
        public string CardNo { get => cardNo; set => cardNo = value; }
        public string Name { get => name; set => name = value; }
        public string IdCardNo { get => idCardNo; set => idCardNo = value; }
        public string Birthday { get => birthday; set => birthday = value; }
        public string Sex { get => sex; set => sex = value; }
        public string Type { get => type; set => type = value; }
    }
}
