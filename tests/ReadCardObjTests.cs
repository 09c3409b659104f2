using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace ReadCard.Tests
{
    public class ReadCardObjTests
    {
        static readonly string[] IdCard =
        {
            "name=张三", "sex=男", "nation=汉", "birth=19900307", "address=北京市东城区",
            "IDCardNo=110101199003071234", "Organ=东城分局", "Validtime=20100101-20300101",
            "uid=0A00FF1B", "photo=574C5401",
        };

        /// <summary>
        /// Fields under the EF06 prefix, which ReadINSUCardInfo reads. ReadINSUCard reads EF05
        /// fields instead.
        /// </summary>
        static readonly string[] InsuCard =
        {
            "EF06.CardNumber=110101199003071234", "EF06.Name=张三", "EF06.Extra=", "EF06.SexCode=1",
            "EF06.EthnicGroup=01", "EF06.DetailAddress=北京", "EF06.CertNo=",
        };

        /// <summary>
        /// Exact success reply. rest carries the read's own fields, each with a leading comma.
        /// </summary>
        static string Ok(string rest) => "{\"errorCode\":\"0\",\"errorMessage\":\"\"" + rest + "}";

        public ReadCardObjTests()
        {
            Directory.CreateDirectory("C:");
        }

        [Fact]
        public void ReadAdmCard_gives_serial_and_block_in_lowercase_hex_up_to_FF()
        {
            Card.Put("SNR=4A3B2C1D", "Password=ffffffffffff", "block10=0A00B30CFF11000000000000000000AA");
            // Only the first four bytes of block10 come back, in lowercase, while SNR keeps its
            // case. The key ffffffffffff passes the check that A0A1A2A3A4A5 fails further down.
            Assert.Equal(Ok(",\"cardNo\":\"0a00b30c\",\"SNR\":\"4A3B2C1D\""), ReadCardObj.ReadAdmCard());
        }

        [Fact]
        public void ReadIDCardInfoOld_gives_the_id_card_with_uppercase_uid()
        {
            Card.Put(IdCard);
            // The four-byte uid comes back in uppercase, padded with zeros to sixteen digits.
            // photo, Organ and Validtime are left out of the reply.
            Assert.Equal(Ok(",\"name\":\"张三\",\"sex\":\"男\",\"nation\":\"汉\",\"birth\":\"19900307\",\"address\":\"北京市东城区\""
                + ",\"IDCardNo\":\"110101199003071234\",\"uid\":\"0A00FF1B00000000\""), ReadCardObj.ReadIDCardInfoOld());
        }

        [Fact]
        public void ReadIDCard_gives_number_and_uppercase_uid()
        {
            Card.Put(IdCard);
            Assert.Equal(Ok(",\"cardNo\":\"110101199003071234\",\"uid\":\"0A00FF1B00000000\""), ReadCardObj.ReadIDCard());
        }

        [Fact]
        public void ReadINSUCardInfo_takes_the_birth_from_the_number()
        {
            Card.Put(InsuCard);
            // EF06 has no Birthday, so birth is expected to come from the card number. sex keeps
            // its code 1, and the empty Extra and CertNo are not in the reply.
            Assert.Equal(Ok(",\"cardNo\":\"110101199003071234\",\"patInfo\":{\"name\":\"张三\",\"nation\":\"01\",\"birth\":\"1990-03-07\""
                + ",\"address\":\"北京\",\"IDCardNo\":\"110101199003071234\",\"sex\":\"1\"}"), ReadCardObj.ReadINSUCardInfo());
        }

        [Fact]
        public void ReadINSUCard_decodes_the_hex_pairs_after_four_bytes()
        {
            Card.Put("EF05.CardNumber=X", "EF05.Name=张三", "EF05.SexCode=1", "EF05.EthnicGroup=01", "EF05.Birthday=19900307",
                "EF05.DetailAddress=北京", "EF05.CertNo=9999413132");
            // cardNo comes from CertNo, not from CardNumber, which is X here.
            Assert.Equal(Ok(",\"cardNo\":\"A12\""), ReadCardObj.ReadINSUCard());
        }

        [Fact]
        public void ReadIDCardInfo_gives_the_card_with_birth_from_the_number()
        {
            Card.Put(IdCard);
            Assert.Equal(Ok(",\"cardNo\":\"110101199003071234\",\"uid\":\"0A00FF1B00000000\",\"patInfo\":{\"name\":\"张三\",\"sex\":\"男\""
                + ",\"nation\":\"汉\",\"birth\":\"1990-03-07\",\"address\":\"北京市东城区\",\"IDCardNo\":\"110101199003071234\"}"),
                ReadCardObj.ReadIDCardInfo());
            Assert.Equal(new byte[] { 0x57, 0x4C, 0x54, 0x01 }, File.ReadAllBytes("C://xy.wlt"));
        }

        [Fact]
        public void ReadBankCard_tries_mode_0_then_mode_1()
        {
            Card.Put("Account0=6216610000000000001", "Account1=6217000000000000002");
            // With both accounts present, mode 0 wins. With only Account1, the read falls back to
            // mode 1.
            Assert.Equal(Ok(",\"cardNo\":\"6216610000000000001\""), ReadCardObj.ReadBankCard());
            Card.Put("Account1=6217000000000000002");
            Assert.Equal(Ok(",\"cardNo\":\"6217000000000000002\""), ReadCardObj.ReadBankCard());
        }

        [Fact]
        public void ReadIDCard1_writes_the_photo_and_gives_the_serial()
        {
            Card.Put(IdCard);
            // A successful read puts -- followed by a positive serial into errorMessage and adds
            // no other field.
            Assert.Matches("^\\{\"errorCode\":\"0\",\"errorMessage\":\"--[1-9][0-9]*\"\\}$", ReadCardObj.ReadIDCard1());
            Assert.Equal(new byte[] { 0x57, 0x4C, 0x54, 0x01 }, File.ReadAllBytes("C://xy.wlt"));
            // An empty photo is no picture: GetBmp fails, and so does the read.
            Card.Put(Array.ConvertAll(IdCard, l => l.StartsWith("photo=") ? "photo=" : l));
            Assert.Equal(Failure("读取身份证信息失败0\"}"), ReadCardObj.ReadIDCard1());
        }

        [Fact]
        public void GetQrcode_gives_the_scanned_code()
        {
            Card.Put("qrcode=https://example.org/p?id=42");
            Assert.Equal(Ok(",\"cardNo\":\"https://example.org/p?id=42\""), ReadCardObj.GetQrcode());
        }

        [Fact]
        public void CheckStr_drops_zero_characters()
        {
            // Every NUL character is removed wherever it sits, and the other characters keep their
            // order.
            Assert.Equal("ab张", ReadCardObj.CheckStr("a\0b\0\0张\0"));
        }

        [Fact]
        public void ShowImgByByte_gives_0_for_an_image_and_the_message_otherwise()
        {
            var png = new MemoryStream();
            new Bitmap(2, 2).Save(png, ImageFormat.Png);
            Assert.Equal("0", ReadCardObj.ShowImgByByte(png.ToArray()));
            // Three bytes are no image, so a message is expected instead of 0.
            var message = ReadCardObj.ShowImgByByte(new byte[] { 1, 2, 3 });
            Assert.NotEqual("0", message);
            Assert.NotEmpty(message);
        }

        // Each read with the start of its own message for a card that lacks its fields.
        static readonly (Func<string> Read, string Message)[] Reads =
        {
            (ReadCardObj.ReadAdmCard, "寻卡失败"),
            (ReadCardObj.ReadIDCardInfoOld, "读取身份证信息失败"),
            (ReadCardObj.ReadINSUCardInfo, "读取医保卡信息失败44"),
            (ReadCardObj.ReadINSUCard, "读取医保卡信息失败"),
            (ReadCardObj.ReadIDCard, "读取身份证信息失败0"),
            (ReadCardObj.ReadIDCardInfo, "读取身份证信息失败0"),
            (ReadCardObj.ReadBankCard, "读取银行卡信息失败2"),
            (ReadCardObj.ReadIDCard1, "读取身份证信息失败0"),
            (ReadCardObj.GetQrcode, "获取扫码结果失败2"),
        };

        /// <summary>
        /// Only the start of the error reply, without the closing quote and brace, so callers
        /// append the rest or compare by prefix.
        /// </summary>
        static string Failure(string message) => "{\"errorCode\":\"-1\",\"errorMessage\":\"" + message;

        [Fact]
        public void Every_read_reports_a_missing_reader()
        {
            // With CARD_FILE unset there is no reader, and each read gives the same reply.
            Environment.SetEnvironmentVariable("CARD_FILE", null);
            foreach (var read in Reads)
                Assert.Equal(Failure("读卡错误\"}"), read.Read());
        }

        [Fact]
        public void Every_read_gives_its_own_failure_when_the_card_lacks_its_fields()
        {
            // The card exists but has none of the expected keys. Some messages are followed by
            // further text, so only the start is compared.
            Card.Put("other=1");
            foreach (var read in Reads)
                Assert.StartsWith(Failure(read.Message), read.Read());
        }

        [Fact]
        public void ReadAdmCard_refuses_a_wrong_key()
        {
            Card.Put("SNR=4A3B2C1D", "Papyqewq=A5H3C5J5Q9B3", "block10=00");
            Assert.Equal(Failure("验证密码失败\"}"), ReadCardObj.ReadAdmCard());
        }

        [Fact]
        public void ReadINSUCardInfo_fails_on_a_number_shorter_than_14()
        {
            // A ten-digit card number is too short for the birth to be taken from it.
            Card.Put(Array.ConvertAll(InsuCard, l => l.StartsWith("EF06.CardNumber") ? "EF06.CardNumber=1101011990" : l));
            Assert.Equal(Failure("读取社保卡信息失败\"}"), ReadCardObj.ReadINSUCardInfo());
            // The failed read closed the reader, so the next one opens it again.
            Card.Put(InsuCard);
            Assert.StartsWith("{\"errorCode\":\"0\"", ReadCardObj.ReadINSUCardInfo());
        }
    }
}
