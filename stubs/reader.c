/*
 * Stand-in for the card readers' native libraries: the readers are devices and are not rebuilt
 * here. build.sh compiles this file into libAppDll.so and libHsReadCardAPI.so, which Mono loads
 * for DllImport("AppDll.dll") (AppDll.cs, the citizen-card reader) and
 * DllImport("HsReadCardAPI.dll") (ReadCardDLL.cs, the M1, ID, social-insurance, bank and QR reader).
 *
 * The card on the reader is the text file named by the environment variable CARD_FILE, one
 * name=value a line (UTF-8), read afresh on every call. CARD_FILE unset means no reader is
 * connected (hs_init returns -1); a missing file, or one without the fields asked for, means no
 * card. Fields marked (hex) hold bytes written as hex digits.
 *
 * Like the device's port, one handle is open at a time: hs_init fails until hs_exit closes the
 * last one. The hs_i_d_query_* calls and hs_end_i_d take the serial of the ID card session that
 * hs_start_i_d began, and fail with any other value.
 *
 * Fields:
 *   info                 市民卡号|姓名|证件号码|证件类型|性别|卡号 (CardReadCardInfo)
 *   SNR                  M1 serial, as text (hs_card_n_hex)
 *   Password             M1 key, 12 hex digits, that hs_authentication checks
 *   block<adr>           M1 block at address adr, 16 bytes (hex) (hs_read; ReadAdmCard reads block10)
 *   name, sex, nation, birth, address, IDCardNo, Organ, Validtime
 *                        ID card (hs_GetIDInfo; hs_i_d_query_*_2; hs_start_i_d needs IDCardNo)
 *   uid                  ID card UID, up to 8 bytes (hex) (hs_getuid_i_d)
 *   photo                ID card photo (hex) (hs_i_d_query_photo_2, hs_i_d_query_photo_len)
 *   EF06.CardNumber, EF06.Name, EF06.Extra, EF06.SexCode, EF06.EthnicGroup,
 *   EF06.DetailAddress, EF06.CertNo
 *                        social-insurance file EF06, in hs_ReadMFEF06's argument order
 *   EF05.CardNumber, EF05.Name, EF05.SexCode, EF05.EthnicGroup, EF05.Birthday,
 *   EF05.DetailAddress, EF05.CertNo
 *                        social-insurance file EF05, in hs_ReadMFEF05's argument order
 *   Account0, Account1   bank account for modem 0 and 1 (hs_GetBankAccountNumber)
 *   qrcode               the last scanned QR code (hs_GetQrcode)
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

enum { OK = 0, NO_READER = 1, NO_CARD = 2, WRONG_KEY = 3, NO_SESSION = 4, PORT_BUSY = 5 };

/* Copies the card's value of name into out, at most max - 1 bytes; returns OK or an error code. */
static int field(const char *name, char *out, int max)
{
    const char *path = getenv("CARD_FILE");
    if (!path)
        return NO_READER;
    FILE *card = fopen(path, "r");
    if (!card)
        return NO_CARD;
    char line[16384];
    size_t len = strlen(name);
    int rc = NO_CARD;
    while (rc != OK && fgets(line, sizeof line, card)) {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, name, len) == 0 && line[len] == '=') {
            snprintf(out, max, "%s", line + len + 1);
            rc = OK;
        }
    }
    fclose(card);
    return rc;
}

int CardReadCardInfo(char *info)
{
    return field("info", info, 128);
}

int CardGetErrMessage(int code, char *message)
{
    if (code == NO_READER)
        snprintf(message, 500, "读卡器未连接");
    else if (code == NO_CARD)
        snprintf(message, 500, "未检测到卡片");
    else
        snprintf(message, 500, "未知错误: %d", code);
    return OK;
}

/* Copies each of the fields given as (name, buffer, size) up to a NULL name; returns the first error. */
static int fields(const char *name, ...)
{
    va_list args;
    int rc = OK;
    va_start(args, name);
    for (; name && rc == OK; name = va_arg(args, const char *)) {
        char *out = va_arg(args, char *);
        rc = field(name, out, va_arg(args, int));
    }
    va_end(args);
    return rc;
}

/* Decodes the card's hex field name into out, at most max bytes; returns the byte count, or -1. */
static int hex_field(const char *name, unsigned char *out, int max)
{
    char hex[16384];
    int count = 0;
    unsigned int value;
    if (field(name, hex, sizeof hex) != OK)
        return -1;
    for (const char *p = hex; p[0] && p[1] && count < max && sscanf(p, "%2x", &value) == 1; p += 2)
        out[count++] = (unsigned char)value;
    return count;
}

/* Serials are counted from 1001, so that a device handle is never taken for one. */
static int handles, open_handle, sessions = 1000, session, authenticated;
static char loaded_key[13];

int hs_init(short port, int baud)
{
    if (!getenv("CARD_FILE"))
        return -NO_READER;
    if (open_handle)
        return -PORT_BUSY;
    loaded_key[0] = 0;
    authenticated = 0;
    return open_handle = ++handles;
}

int hs_exit(int icdev)
{
    if (icdev == open_handle)
        open_handle = 0;
    return OK;
}

int hs_beep(int icdev, unsigned char msec) { return OK; }

int hs_card_n_hex(int icdev, unsigned char mode, int *len, char *recv)
{
    int rc = field("SNR", recv, 200);
    if (rc == OK)
        *len = (int)strlen(recv);
    return rc;
}

int hs_load_key_hex(int icdev, int mode, int sec, const char *key)
{
    memcpy(loaded_key, key, 12);
    loaded_key[12] = 0;
    return OK;
}

int hs_authentication(int icdev, int sec, int mode)
{
    char key[64];
    int rc = field("Password", key, sizeof key);
    if (rc != OK)
        return rc;
    authenticated = strcasecmp(key, loaded_key) == 0;
    return authenticated ? OK : WRONG_KEY;
}

int hs_read(int icdev, int adr, unsigned char *data)
{
    char name[32];
    if (!authenticated)
        return WRONG_KEY;
    snprintf(name, sizeof name, "block%d", adr);
    return hex_field(name, data, 16) < 0 ? NO_CARD : OK;
}

int hs_GetIDInfo(int icdev, char *name, char *sex, char *nation, char *birth, char *address,
                 char *IDCardNo, char *Organ, char *Validtime, const char *Picpath)
{
    return fields("name", name, 64, "sex", sex, 8, "nation", nation, 12, "birth", birth, 36,
                  "address", address, 144, "IDCardNo", IDCardNo, 76, "Organ", Organ, 64,
                  "Validtime", Validtime, 36, NULL);
}

int hs_getuid_i_d(int icdev, unsigned char *uid)
{
    return hex_field("uid", uid, 8) < 0 ? NO_CARD : OK;
}

int hs_ReadMFEF06(int icdev, char *a1, char *a2, char *a3, char *a4, char *a5, char *a6, char *a7)
{
    return fields("EF06.CardNumber", a1, 64, "EF06.Name", a2, 64, "EF06.Extra", a3, 64,
                  "EF06.SexCode", a4, 64, "EF06.EthnicGroup", a5, 64, "EF06.DetailAddress", a6, 64,
                  "EF06.CertNo", a7, 64, NULL);
}

int hs_ReadMFEF05(int icdev, char *a1, char *a2, char *a3, char *a4, char *a5, char *a6, char *a7)
{
    return fields("EF05.CardNumber", a1, 64, "EF05.Name", a2, 64, "EF05.SexCode", a3, 64,
                  "EF05.EthnicGroup", a4, 64, "EF05.Birthday", a5, 64, "EF05.DetailAddress", a6, 64,
                  "EF05.CertNo", a7, 64, NULL);
}

/* Starts an ID card session: a serial > 0 when an ID card is on the reader, else 0. */
int hs_start_i_d(int icdev)
{
    char number[76];
    return session = field("IDCardNo", number, sizeof number) == OK ? ++sessions : 0;
}

/* Whether p is the serial of the session that hs_start_i_d began. */
static int in_session(int p) { return p > 0 && p == session; }

int hs_i_d_query_id_number_2(int p, char *number)
{
    return in_session(p) ? field("IDCardNo", number, 32) : NO_SESSION;
}

int hs_i_d_query_name_2(int p, char *name) { return in_session(p) ? field("name", name, 32) : NO_SESSION; }

int hs_i_d_query_sex_2(int p, char *sex) { return in_session(p) ? field("sex", sex, 8) : NO_SESSION; }

int hs_i_d_query_nation_2(int p, char *nation) { return in_session(p) ? field("nation", nation, 32) : NO_SESSION; }

int hs_i_d_query_address_2(int p, char *address) { return in_session(p) ? field("address", address, 32) : NO_SESSION; }

/* Writes at most the 4 KB that the callers' photo buffer holds. */
int hs_i_d_query_photo_2(int p, unsigned char *photo)
{
    if (!in_session(p))
        return NO_SESSION;
    return hex_field("photo", photo, 1024 * 4) < 0 ? NO_CARD : OK;
}

int hs_i_d_query_photo_len(int p)
{
    unsigned char photo[1024 * 4];
    int len = in_session(p) ? hex_field("photo", photo, sizeof photo) : -1;
    return len < 0 ? 0 : len;
}

int hs_end_i_d(int p)
{
    if (!in_session(p))
        return NO_SESSION;
    session = 0;
    return OK;
}

/* Stands in for turning the photo file at path into a picture: 1 when that file can be read and
 * holds a photo, else 0 (an empty file has none). */
int GetBmp(const char *path, int image)
{
    FILE *file = fopen(path, "rb");
    int photo = file && fgetc(file) != EOF;
    if (file)
        fclose(file);
    return photo;
}

int hs_GetBankAccountNumber(int icdev, unsigned char modem, char *account)
{
    char name[32];
    snprintf(name, sizeof name, "Account%d", modem);
    return field(name, account, 64);
}

int hs_GetQrcode(char *qrcode, int timeout) { return field("qrcode", qrcode, 200); }
