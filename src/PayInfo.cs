/*
 * Holds a payment-style result as plain get/set properties: an integer error code and transaction
 * amount, plus error message, reference number, MAC, type and card number as strings. The integers
 * default to 0 and the strings to null.
 */
using System;

namespace ReadCard
{
    class PayInfo
    {
        private int errorCode;
        private string errorMsg;

        private int nTransAmt;
        private string sRefNo;
        private string sMac;
        private string type;
		private string cardNo;
        public int ErrorCode { get => errorCode; set => errorCode = value; }
        public string ErrorMsg { get => errorMsg; set => errorMsg = value; }
        public string SRefNo { get => sRefNo; set => sRefNo = value; }
        public string SMac { get => sMac; set => sMac = value; }
        public int NTransAmt { get => nTransAmt; set => nTransAmt = value; }
        public string Type { get => type; set => type = value; }
        public string CardNo { get => cardNo; set => cardNo = value; }
    }
}
