/*
 * Stand-in for the card readers' native libraries: the readers are devices and are not rebuilt
 * here. build.sh compiles this file into libAppDll.so, which Mono loads for
 * DllImport("AppDll.dll") (AppDll.cs, the citizen-card reader).
 *
 * The card on the reader is the text file named by the environment variable CARD_FILE, one
 * name=value a line (UTF-8), read afresh on every call. CARD_FILE unset means no reader is
 * connected; a missing file, or one without the field asked for, means no card.
 *
 * Fields:
 *   info   市民卡号|姓名|证件号码|证件类型|性别|卡号 (CardReadCardInfo)
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { OK = 0, NO_READER = 1, NO_CARD = 2 };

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
