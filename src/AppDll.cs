using System.Text;
using System.Runtime.InteropServices;

namespace ReadCard
{
    /// <summary>
    /// Declarations of the exports of AppDll.dll, the citizen-card reader's library, with the
    /// Cdecl calling convention. Both calls fill a StringBuilder that the caller allocates.
    /// </summary>
    public class AppDll
    {
         /// <summary>
         /// Fills cardInfo with 市民卡号|姓名|证件号码|证件类型|性别|卡号 and returns 0, else an
         /// error code for CardGetErrMessage.
         /// </summary>
         [DllImport("AppDll.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int CardReadCardInfo(StringBuilder cardInfo);

         //错误码对应的错误信息
         [DllImport("AppDll.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern int CardGetErrMessage(int errCode, StringBuilder errMsg);
    }
}
