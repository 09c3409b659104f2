using System;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReadCard.Tests
{
    // One Form1, run on its own UI thread as Program.Main runs it; its Load starts the server, and
    // the tests begin once it is shown.
    public class ShownForm
    {
        /// <summary>
        /// Created on the UI thread below, so its controls may be read or changed only through
        /// Invoke, as Form1Tests.OnUi does.
        /// </summary>
        public readonly Form1 Form;

        public ShownForm()
        {
            var shown = new ManualResetEvent(false);
            Form1 form = null;
            // Application.Run keeps this thread in the form's message loop, and building the form
            // on that same thread makes the thread own its handle.
            var ui = new Thread(() =>
            {
                form = new Form1();
                form.Shown += (s, e) => shown.Set();
                Application.Run(form);
            });
            // Windows Forms needs a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // Nothing closes the form, so a foreground thread would keep the test process alive
            // after the tests end.
            ui.IsBackground = true;
            ui.Start();
            // Waits at most 30 seconds for Shown, and the fixture fails if the form never appears.
            Assert.True(shown.WaitOne(30000), "Form1 was not shown");
            Form = form;
        }
    }

    public class Form1Tests : IClassFixture<ShownForm>
    {
        const string Info = "A12345678|张三|110101199003071234|00|1|8800123456";
        readonly Form1 form;

        public Form1Tests(ShownForm shown) { form = shown.Form; }

        /// <summary>
        /// Control.Invoke runs f on the form's UI thread and blocks until it returns, and its
        /// object result is cast back to T.
        /// </summary>
        T OnUi<T>(Func<T> f) => (T)form.Invoke(f);

        /// <summary>
        /// Searches all nested containers and takes the first match, so an unknown name throws
        /// IndexOutOfRangeException.
        /// </summary>
        string Field(string name) => OnUi(() => form.Controls.Find(name, true)[0].Text);

        /// <summary>
        /// Opens a fresh connection, sends one message and waits up to waitMs for the first reply.
        /// It returns null when none arrives in time, which is how tests see that nothing was sent.
        /// </summary>
        static string Ask(string message, int waitMs = 5000, string origin = null)
        {
            using (var ws = new WebSocket("ws://127.0.0.1:10/a"))
            {
                ws.Origin = origin;
                string reply = null;
                var got = new ManualResetEvent(false);
                ws.OnMessage += (s, e) => { reply = e.Data; got.Set(); };
                ws.Connect();
                ws.Send(message);
                got.WaitOne(waitMs);
                return reply;
            }
        }

        /// <summary>
        /// The lambda returns 0 only because OnUi takes a Func&lt;T&gt;, and PerformClick raises
        /// the button's Click on the UI thread.
        /// </summary>
        void Click(string button) => OnUi(() => { ((Button)form.Controls.Find(button, true)[0]).PerformClick(); return 0; });

        [Fact]
        public void Register_sends_the_card_with_its_birthday_and_shows_it()
        {
            Card.Put("info=" + Info);
            // Message "0" asks for the registration reply. The expected JSON repeats the last card
            // field as Barcode, ReaderAccount and CardNo, and its Birthday matches the ID number
            // in Info.
            var reply = JObject.Parse(Ask("0"));
            var expected = JObject.Parse(@"{""Barcode"":""8800123456"",""ReaderAccount"":""8800123456"",""CardNo"":""8800123456"",
                ""Name"":""张三"",""IdCardNo"":""110101199003071234"",""Birthday"":""1990-03-07"",""Sex"":""男"",""Type"":""2""}");
            Assert.True(JToken.DeepEquals(expected, reply), reply.ToString());
            Assert.Equal("A12345678", Field("citizenCardNo"));
            Assert.Equal("张三", Field("name"));
            Assert.Equal("110101199003071234", Field("idCardNo"));
            Assert.Equal("市民卡", Field("cardType"));
            Assert.Equal("男", Field("gender"));
            Assert.Equal("8800123456", Field("cardNo"));
        }

        [Fact]
        public void Register_leaves_the_birthday_empty_for_a_number_that_holds_none()
        {
            Card.Put("info=A1|王五|E12345678|02|1|9");
            // The cast gives null if the key is missing, so this also checks that Birthday is sent
            // as an empty string.
            Assert.Equal("", (string)JObject.Parse(Ask("0"))["Birthday"]);
        }

        [Fact]
        public void Socket_reads_wait_for_the_windows_thread()
        {
            Card.Put("info=" + Info);
            string reply = null;
            var asker = new Thread(() => reply = Ask("1"));
            // The UI thread is blocked inside Invoke, so if the server hands the read to the
            // window's thread, the 1500 ms Join must time out and return false.
            Assert.False(OnUi(() => { asker.Start(); return asker.Join(1500); }), "answered while the window was busy");
            // Once Invoke returns and the UI thread is free, the pending read completes and the
            // asker ends.
            asker.Join();
            Assert.NotNull(reply);
        }

        [Fact]
        public void Only_pages_from_origins_that_AllowedOrigins_lists_connect()
        {
            // tests/App.config lists http://localhost:8080.
            using (var page = new WebSocket("ws://127.0.0.1:10/a") { Origin = "http://example.org" })
            {
                page.Connect();
                // A page whose Origin is not listed is refused, so the connection never reaches
                // Open.
                Assert.NotEqual(WebSocketState.Open, page.ReadyState);
            }
            Card.Put("info=" + Info);
            Assert.NotNull(Ask("1", 5000, "http://localhost:8080"));
        }

        [Fact]
        public void Read_sends_card_type_and_number()
        {
            Card.Put("info=" + Info);
            var reply = JObject.Parse(Ask("1"));
            // Message "1" gets only the card type "1" and the last field of the card info.
            Assert.True(JToken.DeepEquals(JObject.Parse(@"{""CardType"":""1"",""CardNo"":""8800123456""}"), reply), reply.ToString());
        }

        [Fact]
        public void No_card_sends_nothing_and_logs_the_readers_message()
        {
            Card.Remove();
            // With no card the server sends nothing, so Ask waits its 2000 ms and returns null.
            // The reader's message appears in the log instead.
            Assert.Null(Ask("1", 2000));
            Assert.Contains("未检测到卡片", Field("logPrint"));
        }

        [Fact]
        public void Read_button_fills_the_fields_and_clear_empties_the_log()
        {
            Card.Put("info=B7|李四|440101198512250021|16|2|66");
            Click("read");
            Assert.Equal("李四", Field("name"));
            Assert.Equal("港澳台居住证", Field("cardType"));
            Assert.Equal("女", Field("gender"));
            Assert.Contains("读卡结果: B7|李四", Field("logPrint"));
            Click("clearPrint");
            Assert.Equal("", Field("logPrint"));
        }

        [Fact]
        public void Closing_hides_the_window_instead_of_exiting()
        {
            // The form is expected to hide rather than be disposed, and the server must keep
            // answering while the window is hidden.
            OnUi(() => { form.Close(); return 0; });
            try
            {
                Assert.False(OnUi(() => form.Visible));
                Assert.False(form.IsDisposed);
                Card.Put("info=" + Info);
                Assert.NotNull(Ask("1"));
            }
            finally
            {
                // Shows and restores the window even when an assertion fails, because later tests
                // share this form.
                OnUi(() => { form.Show(); form.WindowState = FormWindowState.Normal; return 0; });
            }
        }

        [Fact]
        public void Card_type_and_gender_codes_are_named()
        {
            // Pairs by index with names. An unknown code is shown as the prefix followed by its
            // value.
            var types = new[] { "00", "01", "02", "03", "04", "05", "16", "99" };
            var names = new[] { "市民卡", "军官证", "护照", "入境证", "临时身份证", "其他", "港澳台居住证", "未知证件类型: 99" };
            for (int i = 0; i < types.Length; i++)
            {
                Card.Put("info=A1|王五|110101199003071234|" + types[i] + "|1|9");
                Click("read");
                Assert.Equal(names[i], Field("cardType"));
            }
            var genders = new[] { "1", "2", "x" };
            var genderNames = new[] { "男", "女", "未知性别: x" };
            for (int i = 0; i < genders.Length; i++)
            {
                Card.Put("info=A1|王五|110101199003071234|00|" + genders[i] + "|9");
                Click("read");
                Assert.Equal(genderNames[i], Field("gender"));
            }
        }
    }
}
