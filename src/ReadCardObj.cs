/*
 * Wraps the native calls in ReadCardDLL as static methods that each read one kind of card or code
 * and return a hand-built JSON string with errorCode, errorMessage and the fields that were read.
 * A reading method opens the device with hs_init and beeps. It then runs a fixed sequence of
 * native calls: a failing result closes the device and returns errorCode -1, and a full pass
 * closes the device and returns errorCode 0. Native output arrives in fixed-size byte arrays that
 * are decoded with the system default or ASCII encoding and passed through CheckStr to drop NUL
 * characters. Exceptions become errorCode -1 or -2, and the ID-photo methods and ShowImgByByte
 * write fixed files on disk.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;

namespace ReadCard
{
    /// <summary>
    /// Has no fields, so nothing is shared between calls except the reader device itself and the
    /// files the methods write.
    /// </summary>
    public class ReadCardObj
    {
        /// <summary>
        /// 测试读行卡
        /// </summary>
        /// <returns></returns>
        public static string ReadAdmCard()
        {
            //调用dll接口，参看HsReadCardAPI.h
            string cardNo = "";
            // Receives the card serial from hs_card_n_hex, decoded as ASCII with the NUL
            // characters removed.
            string SNR = "";
            // Stays 0 until hs_init returns, so if hs_init itself throws, the catch block calls
            // hs_exit with 0.
            int icdev = 0;
            int retstr;
            try
            {
                // Zero or less means no device was opened, so this path returns without calling
                // hs_exit.
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                    //操作失败
                }

                // The beep result is overwritten by the next call without being checked, so a
                // failed beep does not stop the read.
                retstr = ReadCardDLL.hs_beep(icdev, 10);
                byte _Mode = 0;
                byte[] recvData = new byte[200];
                // Len starts at 10 although the buffer holds 200 bytes; the length written back is
                // never used, because all 200 bytes are decoded below.
                int Len = 10;
                retstr = ReadCardDLL.hs_card_n_hex(icdev, _Mode, ref Len, recvData);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"寻卡失败\"}";
                    //操作失败
                }
                // ASCII decoding turns every trailing zero byte into a NUL character, and CheckStr
                // removes these on the next line.
                SNR = System.Text.Encoding.ASCII.GetString(recvData);
                SNR = CheckStr(SNR);



                // 输入密钥进行密码效验，以下为显示密码
                string strPassword = "FFFFFFFFFFFF";//卡片密码，建议修改


                // The key goes to the native call as the ASCII bytes of the 12-character text, not
                // as decoded bytes.
                byte[] arrPassword = System.Text.Encoding.ASCII.GetBytes(strPassword);
                // Loads the key with mode 0 and sector argument 2; authentication and the block
                // read below run only if this returns zero.
                retstr = ReadCardDLL.hs_load_key_hex(icdev, 0, 2, arrPassword);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"装载密码失败\"}";
                    //操作失败
                }

                // 输入进行密码验证以及选择卡片操作
                retstr = ReadCardDLL.hs_authentication(icdev, 0, 2);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"验证密码失败\"}";
                    //操作失败
                }

                // 读卡，进行读操作，并将数据转换成指定类型傍
                byte[] rdata = new byte[16];
                // Reads block address 10 into the 16-byte buffer; the buffer is only decoded after
                // a zero result.
                retstr = ReadCardDLL.hs_read(icdev, 10, rdata);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取卡号失败\"}";
                    //操作失败
                }



                string str = "";//读到的卡号
                // Builds cardNo from two lowercase hex digits per byte and stops at the first 0xFF
                // byte; for bytes 0x12 0x0A 0x00 0xFF it yields 120a00. If the first byte is 0xFF,
                // cardNo stays empty.
                for (int i = 0; i < rdata.Length; i++)
                {
                    if (rdata[i] == 255)
                        break;
                    // Both branches emit exactly two characters per byte, since a single hex digit
                    // is padded with 0 and a zero byte becomes 00.
                    if (rdata[i] != 0)
                    {
                        str = System.Convert.ToString(rdata[i], 16);
                        if (str.Length == 1) str = "0" + str;
                        cardNo += str;
                    }
                    else
                        cardNo += "00";
                }

                // Closes the device on the success path; the JSON is built after the try block.
                retstr = ReadCardDLL.hs_exit(icdev);

            }
            catch (Exception)
            {
                // Runs even when hs_init threw, in which case icdev is still 0.
                ReadCardDLL.hs_exit(icdev);
                return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
            }
            // Success uses errorCode 0 with an empty errorMessage, the same shape the other
            // reading methods return.
            string info = "{\"errorCode\":\"0\",\"errorMessage\":\"\",\"cardNo\":\"" + cardNo + "\",\"SNR\":\"" + SNR + "\"}";
            return info;
        }

        /// <summary>
        /// 读取身份证信息
        /// </summary>
        /// <returns></returns>
        public static string ReadIDCardInfoOld()
        {
            int icdev = 0;
            int retstr;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                    //操作失败
                }
                retstr = ReadCardDLL.hs_beep(icdev, 10);

                // Each buffer must be at least as large as what hs_GetIDInfo writes for that
                // field; Organ and Validtime are filled but never decoded.
                byte[] name = new byte[64], sex = new byte[8], nation = new byte[12], birth = new byte[36], address = new byte[144], IDCardNo = new byte[76], Organ = new byte[64], Validtime = new byte[36];
                string name1, sex1, nation1, birth1, address1, IDCardNo1;
                string uid1 = "";

                // The photo path goes to hs_GetIDInfo as bytes in the system default encoding.
                string Picpath = "D:/idcard.bmp";
                byte[] Picpathbyte = System.Text.Encoding.Default.GetBytes(Picpath);

                // One call fills all the text buffers; a nonzero result closes the device and
                // returns errorCode -1.
                retstr = ReadCardDLL.hs_GetIDInfo(icdev, name, sex, nation, birth, address, IDCardNo, Organ, Validtime, Picpathbyte);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                    //操作失败
                }
                // The UID is read with the same handle after the info call, into 8 bytes.
                byte[] UID = new byte[8];
                retstr = ReadCardDLL.hs_getuid_i_d(icdev, UID);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }

                string str = "";//读到的卡片UID
                // Hex-encodes all 8 UID bytes with no early stop, so uid1 always has 16 characters
                // and is uppercased afterwards; bytes 0xAB 0x05 give AB05.
                for (int i = 0; i < UID.Length; i++)
                {
                    if (UID[i] != 0)
                    {
                        str = System.Convert.ToString(UID[i], 16);
                        if (str.Length == 1) str = "0" + str;
                        uid1 += str;
                    }
                    else
                        uid1 += "00";
                }
                uid1 = uid1.ToUpper();
                // The device is closed before decoding, since from here on only the managed
                // buffers are used.
                ReadCardDLL.hs_exit(icdev);

                

                // Each field is decoded with the system default code page, and CheckStr then drops
                // the NUL padding.
                name1 = System.Text.Encoding.Default.GetString(name);
                name1 = CheckStr(name1);
                sex1 = System.Text.Encoding.Default.GetString(sex);
                sex1 = CheckStr(sex1);
                nation1 = System.Text.Encoding.Default.GetString(nation);
                nation1 = CheckStr(nation1);
                birth1 = System.Text.Encoding.Default.GetString(birth);
                birth1 = CheckStr(birth1);
                address1 = System.Text.Encoding.Default.GetString(address);
                address1 = CheckStr(address1);
                IDCardNo1 = System.Text.Encoding.Default.GetString(IDCardNo);
                IDCardNo1 = CheckStr(IDCardNo1);

                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"name\":\"" + name1 + "\"";
                info += ",\"sex\":\"" + sex1 + "\"";
                info += ",\"nation\":\"" + nation1 + "\"";
                info += ",\"birth\":\"" + birth1 + "\"";
                info += ",\"address\":\"" + address1 + "\"";
                info += ",\"IDCardNo\":\"" + IDCardNo1 + "\"";
                info += ",\"uid\":\"" + uid1 + "\"";
                info += "}";
                return info;
            }
            catch (Exception)
            {
                // Any exception, whether from a native call or from decoding, maps to this fixed
                // errorCode -1 response without the exception text.
                return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
            }

        }

        /// <summary>
        /// 读取社保卡信息
        /// </summary>
        /// <returns></returns>
        public static string ReadINSUCardInfo()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);


                // All seven buffers are 64 bytes; the native call writes into them in place.
                byte[] CardNumber = new byte[64];                 //卡号
                byte[] Name = new byte[64];                       //姓名
                byte[] Extra = new byte[64];
                byte[] SexCode = new byte[64];                    //性别代码
                byte[] EthnicGroup = new byte[64];                //民族
                byte[] DetailAddress = new byte[64];              //地址
                byte[] CertNo = new byte[64];





                // Reads every field in one call; Extra and CertNo are filled but not used below.
                retstr = ReadCardDLL.hs_ReadMFEF06(icdev, CardNumber, Name, Extra, SexCode, EthnicGroup, DetailAddress, CertNo);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    // The failure message has the handle value appended directly after the text.
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取医保卡信息失败44" + icdev + "\"}";
                    //操作失败
                }

                string cardNo = System.Text.Encoding.Default.GetString(CardNumber);

                cardNo = CheckStr(cardNo);
                string Name1 = System.Text.Encoding.Default.GetString(Name);
                Name1 = CheckStr(Name1);
                string sex = System.Text.Encoding.Default.GetString(SexCode);
                sex = CheckStr(sex);



                string nation = System.Text.Encoding.Default.GetString(EthnicGroup);
                nation = CheckStr(nation);
                string address = System.Text.Encoding.Default.GetString(DetailAddress);
                address = CheckStr(address);


                // Takes characters 6-9, 10-11 and 12-13 of cardNo as year, month and day, so
                // cardNo must have at least 14 characters; 000000198501020000 gives 1985-01-02. A
                // shorter cardNo makes Substring throw, which leads to the catch block.
                string birth = cardNo.Substring(6, 4) + "-" + cardNo.Substring(10, 2) + "-" + cardNo.Substring(12, 2);


                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += ",\"patInfo\":{";
                info += "\"name\":\"" + Name1 + "\"";
                info += ",\"nation\":\"" + nation + "\"";
                info += ",\"birth\":\"" + birth + "\"";
                info += ",\"address\":\"" + address + "\"";
                // IDCardNo repeats cardNo, so both keys hold the same text.
                info += ",\"IDCardNo\":\"" + cardNo + "\"";
                info += ",\"sex\":\"" + sex + "\"";
                info += "}";
                info += "}";
                // The device is closed only after the JSON string is complete.
                ReadCardDLL.hs_exit(icdev);

                return info;
            }
            catch (Exception)
            {
                ReadCardDLL.hs_exit(icdev);
                return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取社保卡信息失败\"}";
            }
        }



        /// <summary>
        /// 读取社保卡卡号
        /// </summary>
        /// <returns></returns>
        public static string ReadINSUCard()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);


                byte[] CardNumber = new byte[64];                 //卡号
                byte[] Name = new byte[64];                       //姓名
                byte[] SexCode = new byte[64];                    //性别代码
                byte[] EthnicGroup = new byte[64];                //民族
                byte[] Birthday = new byte[64];                   //出生日期
                byte[] DetailAddress = new byte[64];              //地址
                byte[] CertNo = new byte[64];                     //证件号码（公民身份号码）



                // Requires a zero result; afterwards only CertNo is decoded.
                retstr = ReadCardDLL.hs_ReadMFEF05(icdev, CardNumber, Name, SexCode, EthnicGroup, Birthday, DetailAddress, CertNo);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取医保卡信息失败\"}";
                    //操作失败
                }

                // Skips the first 4 bytes of CertNo and then turns each pair of ASCII hex digits
                // into one character, stopping at a zero byte or the end of the buffer. If the
                // bytes from offset 4 hold the text 3132 followed by a zero byte, cardNo becomes
                // 12.
                int i = 4;
                string highDigit = "";
                string lowDigit = "";
                string hexPair = "";
                string cardNo = "";
                while (i < CertNo.Length && CertNo[i] != 0)
                {

                    highDigit = ((char)CertNo[i]).ToString();
                    // i starts at 4 and grows by 2, so it is always even and at most 62, and i + 1
                    // stays within the 64-byte buffer.
                    lowDigit = ((char)CertNo[i + 1]).ToString();
                    i = i + 2;
                    hexPair = highDigit + lowDigit;
                    // Convert.ToInt32 throws FormatException on a pair that is not hex, for
                    // example a digit followed by a zero byte, and the catch block handles it.
                    int code = Convert.ToInt32(hexPair, 16);
                    cardNo = cardNo + ((char)code).ToString();
                }

                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += "}";
                ReadCardDLL.hs_exit(icdev);
                return info;
            }
            catch (Exception ex)
            {
                // Logs the exception message before closing the device and returning errorCode -1.
                Log.LogInfo(ex.Message);
                ReadCardDLL.hs_exit(icdev);
                return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取社保卡号失败\"}";
            }
        }
        /// <summary>
        /// 读取身份证UID
        /// </summary>
        /// <returns></returns>
        public static string ReadIDCard()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                }
                retstr = ReadCardDLL.hs_beep(icdev, 10);

                // The value returned here is what the query calls take; zero or less counts as
                // failure. The message then appends retstr, which at this point still holds the
                // hs_beep result.
                int serial = ReadCardDLL.hs_start_i_d(icdev);
                if (serial <= 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败"+retstr+"\"}";
                }

                // The ID number is queried through serial, while the UID below is read through
                // icdev.
                byte[] number = new byte[32];

                retstr = ReadCardDLL.hs_i_d_query_id_number_2(serial, number);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr + "\"}";
                }

                string cardNo = System.Text.Encoding.Default.GetString(number);
                cardNo = CheckStr(cardNo);
                byte[] UID = new byte[8];
                retstr = ReadCardDLL.hs_getuid_i_d(icdev, UID);
                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }

                string str = "";//读到的卡片UID
                string uid = "";
                // Same encoding as in ReadIDCardInfoOld: 16 hex characters from 8 bytes,
                // uppercased afterwards.
                for (int i = 0; i < UID.Length; i++)
                {
                    if (UID[i] != 0)
                    {
                        str = System.Convert.ToString(UID[i], 16);
                        if (str.Length == 1) str = "0" + str;
                        uid += str;
                    }
                    else
                        uid += "00";
                }
                uid = uid.ToUpper();
                ReadCardDLL.hs_exit(icdev);


                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += ",\"uid\":\"" + uid + "\"";
                info += "}";
                return info;
            }
            catch (Exception ex)
            {
                Log.LogInfo(ex.Message);
                ReadCardDLL.hs_exit(icdev);
                // errorCode -2 marks an exception and carries its message text, where the -1
                // results carry fixed text.
                return "{\"errorCode\":\"-2\",\"errorMessage\":\"" + ex.Message + "\"}";
            }
        }

        /// <summary>
        /// 读取身份证信息
        /// </summary>
        /// <returns></returns>
        public static string ReadIDCardInfo()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);

                // serial from here on keys every _2 query and the photo calls; zero or less ends
                // the session with errorCode -1.
                int serial = ReadCardDLL.hs_start_i_d(icdev);
                if (serial <= 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr+"\"}";
                }

                byte[] number = new byte[32];

                retstr = ReadCardDLL.hs_i_d_query_id_number_2(serial, number);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" +retstr+"\"}";
                }

                string cardNo = System.Text.Encoding.Default.GetString(number);
                cardNo = CheckStr(cardNo);
                byte[] UID = new byte[8];
                retstr = ReadCardDLL.hs_getuid_i_d(icdev, UID);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }

                string str = "";//读到的卡片UID
                string uid = "";
                for (int i = 0; i < UID.Length; i++)
                {
                    if (UID[i] != 0)
                    {
                        str = System.Convert.ToString(UID[i], 16);
                        if (str.Length == 1) str = "0" + str;
                        uid += str;
                    }
                    else
                        uid += "00";
                }
                uid = uid.ToUpper();

                // Name, sex, nation and address each have a fixed buffer of 32, 8, 32 and 32 bytes
                // and their own query; any nonzero result closes the device and returns errorCode
                // -1.
                byte[] name = new byte[32];
                retstr = ReadCardDLL.hs_i_d_query_name_2(serial, name);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }
                string name1 = System.Text.Encoding.Default.GetString(name);
                name1 = CheckStr(name1);

                byte[] sex = new byte[8];
                retstr = ReadCardDLL.hs_i_d_query_sex_2(serial, sex);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }
                string sex1 = System.Text.Encoding.Default.GetString(sex);
                sex1 = CheckStr(sex1);

                byte[] nation = new byte[32];
                retstr = ReadCardDLL.hs_i_d_query_nation_2(serial, nation);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }
                string nation1 = System.Text.Encoding.Default.GetString(nation);
                nation1 = CheckStr(nation1);

                byte[] address = new byte[32];
                retstr = ReadCardDLL.hs_i_d_query_address_2(serial, address);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败\"}";
                }

                string address1 = System.Text.Encoding.Default.GetString(address);
                address1 = CheckStr(address1);

                // The birth date comes from characters 6-13 of the ID number, so a number shorter
                // than 14 characters throws and reaches the catch block.
                string birth = cardNo.Substring(6, 4) + "-" + cardNo.Substring(10, 2) + "-" + cardNo.Substring(12, 2);



                // The photo buffer has 4096 bytes; its real length is asked for afterwards with
                // hs_i_d_query_photo_len.
                byte[] photo = new byte[1024 * 4];
                retstr = ReadCardDLL.hs_i_d_query_photo_2(serial, photo);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr + "\"}";
                }
                // photolen sizes the copy. A value above 4096 makes ConstrainedCopy throw
                // ArgumentException, and a negative value makes the array allocation throw
                // OverflowException, both of which lead to the catch block.
                int photolen = ReadCardDLL.hs_i_d_query_photo_len(serial);
                byte[] photo1 = new byte[photolen];
                // Ends the query session on serial once the length is known; its result is
                // overwritten by the GetBmp result without being checked.
                retstr = ReadCardDLL.hs_end_i_d(serial);

                System.Array.ConstrainedCopy(photo, 0, photo1, 0, photolen);
                // The file is deleted first, so that opening it with FileMode.Append starts from
                // an empty file; File.Delete does not throw when the file is absent.
                File.Delete("C://xy.wlt");
                string path = "C://xy.wlt";
                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    fs.Write(photo1, 0, photo1.Length);
                }
                // GetBmp gets the same path as default-encoded bytes and mode 2; only a result of
                // 1 counts as success, unlike the zero checks elsewhere.
                byte[] picpathBytes = System.Text.Encoding.Default.GetBytes("C://xy.wlt");
                retstr = ReadCardDLL.GetBmp(picpathBytes, 2);
                if (retstr != 1)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr + "\"}";
                }

                ReadCardDLL.hs_exit(icdev);

                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += ",\"uid\":\"" + uid + "\"";
                info += ",\"patInfo\":{";
                info += "\"name\":\"" + name1 + "\"";
                info += ",\"sex\":\"" + sex1 + "\"";
                info += ",\"nation\":\"" + nation1 + "\"";
                info += ",\"birth\":\"" + birth + "\"";
                info += ",\"address\":\"" + address1 + "\"";
                info += ",\"IDCardNo\":\"" + cardNo + "\"";
                info += "}";
                info += "}";
                return info;

            }
            catch (Exception ex)
            {
                ReadCardDLL.hs_exit(icdev);
                // Backslashes and double quotes in the message are escaped so that they cannot end
                // the JSON string value early.
                return "{\"errorCode\":\"-2\",\"errorMessage\":\"" + ex.Message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
            }
        }

        /// <summary>
        /// 读取银行卡信息
        /// </summary>
        /// <returns></returns>
        public static string ReadBankCard()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                    //操作失败
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);


                byte[] Account = new byte[64];

                //尝试先按照中行方式读取，哪个能读出来，返回哪个
                //尝试中行
                retstr = ReadCardDLL.hs_GetBankAccountNumber(icdev, 0, Account);//中行
                if (retstr != 0)
                {
                    //尝试建行
                    retstr = ReadCardDLL.hs_GetBankAccountNumber(icdev, 1, Account);//建行
                }

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    // The failure message ends with the nonzero result of the last attempt.
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取银行卡信息失败" + retstr + "\"}";
                    //操作失败
                }

                // The account text is decoded with the default code page, and CheckStr removes the
                // NUL padding of the 64-byte buffer.
                string cardNo = System.Text.Encoding.Default.GetString(Account);

                cardNo = CheckStr(cardNo);
                ReadCardDLL.hs_exit(icdev);


                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += "}";
                return info;


            }
            catch (Exception ex)
            {
                Log.LogInfo(ex.Message);
                ReadCardDLL.hs_exit(icdev);
                return "{\"errorCode\":\"-2\",\"errorMessage\":\"" + ex.Message + "\"}";
            }

        }


        /// <summary>
        /// 读取身份证信息
        /// </summary>
        /// <returns></returns>
        public static string ReadIDCard1()
        {
            int icdev = 0;
            int retstr = 0;
            try
            {
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                    //操作失败
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);

                // Only the photo is read in this method; no text fields are queried through
                // serial.
                int serial = ReadCardDLL.hs_start_i_d(icdev);
                if (serial <= 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr + "\"}";
                }



                byte[] photo = new byte[1024 * 4];
                retstr = ReadCardDLL.hs_i_d_query_photo_2(serial, photo);

                if (retstr != 0)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败"+retstr+"\"}";
                }
                // The same length rules as in ReadIDCardInfo apply: a value above 4096 or below
                // zero throws and reaches the catch block.
                int photolen = ReadCardDLL.hs_i_d_query_photo_len(serial);
                byte[] photo1 = new byte[photolen];

                System.Array.ConstrainedCopy(photo, 0, photo1, 0, photolen);

                // Deleting first makes the Append stream below write to an empty file.
                File.Delete("C://xy.wlt");
                string path = "C://xy.wlt";
                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    fs.Write(photo1, 0, photo1.Length);
                }
                byte[] picpathBytes = System.Text.Encoding.Default.GetBytes("C://xy.wlt");
                // Only a GetBmp result of 1 is treated as success.
                retstr = ReadCardDLL.GetBmp(picpathBytes, 2);
                if (retstr != 1)
                {
                    ReadCardDLL.hs_exit(icdev);
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读取身份证信息失败" + retstr + "\"}";
                }
                
                ReadCardDLL.hs_exit(icdev);

                // On success the message holds serial after two dashes, and no card fields are
                // returned, so the photo reaches the caller only through the files on disk.
                return "{\"errorCode\":\"0\",\"errorMessage\":\"--"+serial+"\"}";

            }
            catch (Exception ex)
            {
                Log.LogInfo(ex.Message);
                ReadCardDLL.hs_exit(icdev);
                return "{\"errorCode\":\"-2\",\"errorMessage\":\"" + ex.Message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
            }
        }


         
        /// <summary>
        /// 读取二维码
        /// </summary>
        /// <returns></returns>
        public static string GetQrcode()
        {
            int icdev = 0;
            try
            {
                int retstr = 0;
                
                icdev = ReadCardDLL.hs_init(100, 9600);
                if (icdev <= 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"读卡错误\"}";
                    //操作失败
                }

                retstr = ReadCardDLL.hs_beep(icdev, 10);
                // hs_GetQrcode takes no device handle, so the device is opened only to beep and is
                // closed before the code is fetched.
                ReadCardDLL.hs_exit(icdev);


                byte[] qrcode = new byte[200];
                // Passes 100 as the timeout argument and a 200-byte buffer; a nonzero result is
                // appended to the error message.
                retstr = ReadCardDLL.hs_GetQrcode(qrcode, 100);
                if (retstr != 0)
                {
                    return "{\"errorCode\":\"-1\",\"errorMessage\":\"获取扫码结果失败"+retstr+"\"}";
                    //操作失败
                }

                // The code text is decoded with the default code page and returned under the
                // cardNo key.
                string cardNo = System.Text.Encoding.Default.GetString(qrcode);

                cardNo = CheckStr(cardNo);



                string info = "{";
                info += "\"errorCode\":\"0\",\"errorMessage\":\"\"";
                info += ",\"cardNo\":\"" + cardNo + "\"";
                info += "}";
                return info;
            }
            catch (Exception)
            {
                // Returns a fixed errorCode -1 message without the exception text.
                return "{\"errorCode\":\"-1\",\"errorMessage\":\"获取扫码结果失败\"}";
            }
        }



        /// <summary>
        /// 去除结果中的空字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string CheckStr(string str)
        {
            // Keeps each character whose first ASCII-encoded byte is above zero. ASCII encoding
            // turns any character outside ASCII into ? (63), so only NUL yields 0: a\0b\0 becomes
            // ab, and Chinese text is kept unchanged.
            int length = str.Length;
            string newStr = "";
            for (int i = 0; i < length; i++)
            {
                if (System.Text.Encoding.ASCII.GetBytes(str.Substring(i, 1))[0] > 0)
                {
                    newStr += str.Substring(i, 1);
                }
            }
            return newStr;

        }
        /// <summary>
        /// Runs ReadINSUCardInfo once, prints its JSON and waits for a key press before exiting.
        /// </summary>
        static void Main(string[] args)
        {
            Console.WriteLine(ReadCardObj.ReadINSUCardInfo());
            Console.ReadKey();
        }
        /// <summary>
        /// Returns "0" when the bytes decode as an image and are saved as BMP at the fixed path.
        /// Otherwise it returns the exception message.
        /// </summary>
        public static string ShowImgByByte(byte[] imgBytesIn)
        {
            // A null array makes the MemoryStream constructor throw, and bytes that are not an
            // image make the Bitmap constructor throw; both cases return the exception message.
            try
            {
                // Save overwrites this fixed file on every successful call.
                string path = @"D:\2.bmp";
                // The stream must stay open while the Bitmap uses it, so both are disposed
                // together after Save.
                using (MemoryStream ms = new MemoryStream(imgBytesIn))
                using (Bitmap img = new Bitmap(ms))
                {
                    img.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "0";
        }
    }
}
