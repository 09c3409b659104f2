/*
 * Declares the native entry points of HsReadCardAPI.dll that ReadCardObj calls, all with the cdecl
 * calling convention and int results. In ReadCardObj a session starts with hs_init, whose positive
 * result is the device handle passed as icdev, and ends with hs_exit on that handle. The ID-card
 * query functions named with a _2 suffix, hs_i_d_query_photo_len and hs_end_i_d take the positive
 * value returned by hs_start_i_d instead of icdev. Results come back in byte arrays that the
 * caller allocates and reads after the call, so the caller chooses every buffer size.
 */
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ReadCard
{
    /// <summary>
    /// Holds only static extern declarations and no fields, so any handle opened with hs_init is
    /// owned by the caller, who must close it with hs_exit.
    /// </summary>
    public class ReadCardDLL
    {
       
         /// <summary>
         /// ReadCardObj always passes port 100 and baud 9600 and treats a result of zero or less as
         /// failure, in which case it does not call hs_exit.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_init(short port,int baud);//打开串口


         /// <summary>
         /// ReadCardObj calls this with the handle from hs_init on its success paths and on most
         /// error paths, including several exception handlers.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_exit(int icdev);//关闭串口


         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_remote_status(int icdev, int timeout, ref byte status);//远程查询状态


         /// <summary>
         /// Len is passed by reference so the native side can read and update it; ReadCardObj
         /// passes 10 with a 200-byte buffer, ignores the Len that comes back and decodes the whole
         /// buffer.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_card_n_hex(int icdev, byte _Mode, ref int Len, byte[] recvData);
         /// <summary>
         /// ReadCardObj calls this after hs_load_key_hex with _sec 0 and _mode 2 and requires a
         /// zero result before it calls hs_read.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_authentication(int icdev, int _sec, int _mode);

         /// <summary>
         /// ReadCardObj passes a 16-byte array for address 10 and treats any nonzero result as a
         /// failed read.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_read(int icdev, int _adr, byte[] _data);
          //IC卡装载密码
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_load_key_hex(int icdev, int _mode, int _sec, byte[] _newKey);
          //添加二维码设备-device为0，1，2...((byte[])0)
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_QrcodeUIDAdd(byte[] uid, byte[] device);
          //提取最新二维码，只能允许单线程调用
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_GetQrcode(byte[] qrcode, int timeout);
          //更改声响
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_beep(int icdev, byte _msec);
         //复位对象
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_Revert(int icdev );
         //开始读取身份证uid
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_getuid_i_d(int icdev, byte[] uid);
         //开始读取身份证params
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_GetIDInfo(int icdev, byte[] name, byte[] sex, 
             byte[] nation, byte[] birth, byte[] address, byte[] IDCardNo, byte[] Organ,
             byte[] Validtime, byte[] Picpath);
         //开始读取身份证
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_start_i_d(int icdev);
         //返回信息到字节
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_id_number_2(int p, byte[] number);
         //开始读取身份证uid
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_getuid_i_d_2(int icdev, byte[] uid);
         //返回信息
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_name_2(int p, byte[] name);
         //返回信息
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_sex_2(int p, byte[] sex);
         //返回信息
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_nation_2(int p, byte[] nation);
         //返回信息
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_address_2(int p, byte[] address);
         //返回图像信息流
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_photo_2(int p, byte[] photo);
         //返回图像流长度
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_i_d_query_photo_len(int p);
         /// <summary>
         /// Takes the value returned by hs_start_i_d rather than icdev; ReadIDCardInfo calls it
         /// after it has asked for the photo length, and ignores its result.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_end_i_d(int p);
         //装载身份证照片
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int GetBmp(byte[] path, int Image);
         //读取银行卡号 file，modem：0~中行ucbi，1-建行中国新增数据库
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_GetBankAccountNumber(int icdev,byte modem, byte[] Account);

         /// <summary>
         /// Fills seven caller buffers in one call; ReadCardObj allocates 64 bytes for each and
         /// treats only zero as success.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_ReadMFEF06(int icdev, byte[] CardNumber, byte[] Name, byte[] Extra, byte[] SexCode,
             byte[] EthnicGroup, byte[] DetailAddress, byte[] CertNo);

         /// <summary>
         /// Same pattern as hs_ReadMFEF06 but with a Birthday buffer in place of Extra;
         /// ReadINSUCard decodes only CertNo from it.
         /// </summary>
         [DllImport("HsReadCardAPI.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int hs_ReadMFEF05(int icdev, byte[] CardNumber, byte[] Name, byte[] SexCode, byte[] EthnicGroup,
             byte[] Birthday, byte[] DetailAddress, byte[] CertNo);

    }
}
