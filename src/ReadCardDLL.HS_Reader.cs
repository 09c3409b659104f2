/*
 * Binds managed static methods to exports of a card-reader native library, plus one export of a
 * separate bitmap library, for reader control, card and ID reads, photo handling and QR code
 * scans. Each binding returns the native result directly: a short for all but one, which returns a
 * pointer to a native string. Data moves through caller-allocated byte arrays that are pinned and
 * passed as raw pointers, so native code writes straight into them and gets no length unless a
 * separate length argument is passed. No state is kept here, and any session or call order lives
 * in the native library and its callers.
 */
using System;

namespace ReadCard
{
    /// <summary>
    /// Every member is static extern, so nothing here needs an instance.
    /// </summary>
    public class ReadCardDLL
    {

        /// <summary>
        /// Takes a port as a short and a baud rate as an int, with no idev. SetLastError makes the
        /// runtime save the native last-error value after the call, readable with
        /// Marshal.GetLastWin32Error before another interop call replaces it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
     CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_init(short port, int baud);

        /// <summary>
        /// Takes idev as an int, as most bindings here do; a short value passed in widens to int
        /// with no cast.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
     CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_exit(int idev);

        /// <summary>
        /// Msec is a full int here, unlike the single-byte Msec of hs_card and hs_card_n_hex.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_beep(int idev, int Msec);

        /// <summary>
        /// Msec is a Byte, so only 0 to 255 fits; an explicit unchecked cast keeps only the low 8
        /// bits, so 300 becomes 44. snrstr must already be large enough for whatever the native
        /// side writes into it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_card(int idev, Byte Msec, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] snrstr);

        /// <summary>
        /// SnrLen is passed by reference, so the native side gets its address and may change it,
        /// and the caller sees the new value after the call along with what was written into snr.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_card_n_hex(int idev, Byte Msec, ref int SnrLen, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] snr);

        /// <summary>
        /// NKey goes over as a pointer to the array's first byte with no length, so the native side
        /// decides how many bytes it reads.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_load_key_hex(int idev, int mode, int SecNr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] NKey);

        /// <summary>
        /// Takes the same-named mode and SecNr int arguments as hs_load_key_hex, and no buffer, so
        /// its outcome comes back only through the short result.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
     CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_authentication(int idev, int mode, int SecNr);

        /// <summary>
        /// Data receives the native output in place because byte arrays are blittable and pinned
        /// for the call rather than copied. Adr is forwarded with no range check on the managed
        /// side.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_read(int idev, int Adr, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] Data);

        /// <summary>
        /// Takes only idev, so everything it reports is carried by the short return value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_CheckCard(int idev);

        /// <summary>
        /// All nine buffers are separate caller-owned Byte[] arrays. Swapping two arguments still
        /// compiles, so their order must match the native signature exactly.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_GetIDInfo(int idev,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] name,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] sex,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] nation,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] birth_day,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] address,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] id_number,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] department,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] expire_day
            , [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] bmp_name
            );

        /// <summary>
        /// photo_len and fingerprint_len are passed by reference, so the native side can change
        /// them and the caller sees the new values after the call, beside the data written into
        /// photo and fingerprint.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_ReadIDInfor(int idev,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] name,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] sex,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] nation,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] birth_day,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] address,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] id_number,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] department,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] expire_start_day,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] expire_end_day,
            ref int photo_len, //photo_len初始化为0
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] photo, //长度足够容纳
            ref int fingerprint_len, //fingerprint_len初始化为0
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] fingerprint, //长度足够容纳
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] reserved
            );

        /// <summary>
        /// EntryPoint makes the runtime bind the export hs_ParsePhotoInfo, so renaming this method
        /// is harmless but editing EntryPoint changes which export is called. Unlike hs_ReadIDInfor
        /// it takes type, info_len and info, and has no name or sex buffers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll", EntryPoint = "hs_ParsePhotoInfo",
 CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_ParsePhotoInfor(int idev, int type, int info_len,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] info,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] nation,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] birth_day,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] address,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] id_number,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] department,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] expire_start_day,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] expire_end_day,
            ref int photo_len, //photo_len初始化为0
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] photo, //长度足够容纳
            ref int fingerprint_len, //fingerprint_len初始化为0
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] fingerprint, //长度足够容纳
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] reserved
                );

        /// <summary>
        /// uid is filled in place. The caller allocates it, and the native side receives no size
        /// for it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_getuid_i_d(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] uid);

        /// <summary>
        /// Seven output arrays in a fixed order, all Byte[], so a misordered argument is not caught
        /// by the compiler.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_ReadMFEF05(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] pincode,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] cardtype,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] version,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] orgnum,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] starttime,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] endtime,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] cardnum);

        /// <summary>
        /// Same shape as hs_ReadMFEF05: idev plus seven Byte[] arrays whose order the compiler
        /// cannot check.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_ReadMFEF06(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] IDnum,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] name,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] exname,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] sex,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] nation,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] addr,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] birthday);


        /// <summary>
        /// Takes only idev and returns a short, with the same signature as hs_end_i_d.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_start_i_d(int idev);



        /// <summary>
        /// bmp_name is passed as raw bytes, so any text encoding and terminating zero are for the
        /// caller to put into the array. CharSet has no effect on byte arrays.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_photo_file(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] bmp_name);

        /// <summary>
        /// BmpLength is passed by reference, so after the call it holds whatever the native side
        /// left there, while BmpBuffer is written in place.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_photo_bmp_buffer(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] BmpBuffer,ref int BmpLength);
        /// <summary>
        /// Returns the reader's own narrow (ANSI) string, which the caller must not free: read it
        /// with Marshal.PtrToStringAnsi.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr hs_i_d_query_id_number(int idev);

        /// <summary>
        /// Unlike hs_i_d_query_id_number, this form writes into a caller-owned buffer, so no native
        /// pointer has to be read or kept afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
  CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_id_number_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] id_number);


        /// <summary>
        /// type is forwarded unchanged as an int, and number is filled in place with no size
        /// passed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_GetBankAccountNumber(int idev, int type, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] number);
        /// <summary>
        /// Takes no length, so the caller must size photo before the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_photo_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] photo);

        /// <summary>
        /// Returns its result as a short, so the largest positive value it can report is 32767.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_photo_len(int idev);

        /// <summary>
        /// Bound to a separate native library, which the runtime resolves on the first call to this
        /// method. If that file is missing, only calls to GetBmp throw DllNotFoundException. path
        /// is raw bytes, so its encoding and terminator are the caller's to supply.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wltrs_getbmp.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short GetBmp([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] path, int type);


        #region 编辑器
        /// <summary>
        /// This and the next three bindings share one shape: idev plus one caller-allocated Byte[]
        /// filled in place.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_name_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] name);

        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_sex_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] sex);

        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_nation_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] nation);

        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_i_d_query_address_2(int idev, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] address);


        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
    CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_end_i_d(int idev);

        /// <summary>
        /// Takes no idev, only a buffer and a timeout in milliseconds. data is written in place, so
        /// it must be allocated large enough beforehand.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_GetQrcodetimeout([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] data, int milliseconds);

        /// <summary>
        /// Has the same parameters as hs_GetQrcodetimeout, so only the method name decides which
        /// export runs.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HS_Reader.dll",
   CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern short hs_GetQrcode([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] Byte[] data, int milliseconds);
        #endregion
    }
}
