/*
 * PelsaVelC.dll のスタンドイン（代替実装）です。
 *
 * 本物のジオコーディングライブラリと、その背後の距離計算サービス（認証と住所データベース）は
 * ここでは入手できないため、GCWSSet の MainForm が呼び出す 6 関数だけを、小さなアカウント表と
 * 住所表で実装します。認証には GCWSSet が保存した設定 (HKLM\SOFTWARE\SyvoMex,Inc.\PelsaVelC) を、
 * Mono がレジストリとして書くファイルから読み込みます。
 *
 * ビルド: gcc -shared -fPIC -o libPelsaVelC.so PelsaVelC.c
 * Mono は DllImport("PelsaVelC.dll") に対し LD_LIBRARY_PATH 上の libPelsaVelC.so を読み込みます。
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* PelsaVelC.cs の DCWSUserInformation と同じ 480 バイトの配置です。 */
typedef struct
{
    char szMemberKind[64];          /* 会員種別 */
    char szExpiryDate[64];          /* 有効期限 */
    int nCalcInterval;
    int nCalcRouteMaxLocs;
    int nCalcOptRouteMaxLocs;
    int nCalcAreaMaxTime;
    int nCalcAreaMaxDist;
    int nCalcAreaMaxLocs;
    int nGeoMaxAddressLevel;
    int nGeoInterval;
    int nGeoEnumInterval;
    int nGeoMaxLocs;
    int nCalcCount;
    int nMaxCalcCount;
    int nGeoCount;
    int nMaxGeoCount;
    char szServiceCode[8];          /* 利用中サービスコード */
    int nMaxConnection;
    char szDummy[12];
    int nExpand_I32_1Integer;
    int nExpand_I32_2Integer;
    int nExpand_I32_3Integer;
    int nExpand_I32_4Integer;
    char szExpand_Str_1[64];
    char szExpand_Str_2[64];
    char szExpand_Str_3[64];
    char szExpand_Str_4[64];
} DCWSUserInformation;

/* スタンドインのアカウント表です。 */
static const struct
{
    const char *userId;
    DCWSUserInformation info;
} accounts[] = {
    { "user001", { "正会員", "2027/03/31", 1000, 10, 20, 3600, 50000, 100,
                   32, 500, 1000, 1000, 120, 10000, 3400, 50000, "DC01", 4 } },
    { "user002", { "法人会員", "2028/12/31", 500, 50, 100, 7200, 100000, 500,
                   16, 200, 500, 5000, 8765, 100000, 45678, 500000, "DC02", 16 } },
};

/* スタンドインの住所表です。x は経度、y は緯度です。 */
static const struct
{
    const char *address;
    const char *code;
    short level;
    double x;
    double y;
} places[] = {
    { "東京都", "13", 1, 139.691706, 35.689488 },
    { "東京都千代田区", "13101", 2, 139.753595, 35.694003 },
    { "東京都千代田区丸の内", "13101017", 4, 139.764936, 35.681236 },
};

static int lastErrorCode;
static char lastErrorMessage[512];

static void SetLastError(int code, const char *message)
{
    lastErrorCode = code;
    snprintf(lastErrorMessage, sizeof(lastErrorMessage), "%s", message);
}

/* values.xml から name の値を読み、XML の実体参照を戻して value に入れます。無ければ 0 です。 */
static int ReadSetting(const char *xml, const char *name, char *value, size_t size)
{
    char key[64];
    const char *p, *end;
    size_t n = 0;

    value[0] = '\0';
    snprintf(key, sizeof(key), "name=\"%s\"", name);
    if (xml == NULL || (p = strstr(xml, key)) == NULL || (p = strchr(p, '>')) == NULL)
        return 0;
    if (p[-1] == '/')
        return 1;
    if ((end = strstr(++p, "</value>")) == NULL)
        return 0;
    while (p < end && n + 1 < size)
    {
        static const char *entities[][2] = {
            { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" }, { "&amp;", "&" } };
        size_t i, len = 0;
        for (i = 0; *p == '&' && i < sizeof(entities) / sizeof(entities[0]); i++)
        {
            if (strncmp(p, entities[i][0], strlen(entities[i][0])) == 0)
            {
                len = strlen(entities[i][0]);
                value[n++] = entities[i][1][0];
                break;
            }
        }
        if (len == 0)
            value[n++] = *p++;
        else
            p += len;
    }
    value[n] = '\0';
    return 1;
}

/* 保存された設定で認証し、アカウントの番号を返します。失敗時は -1 で、最後のエラーを設定します。 */
static int SignIn(void)
{
    const char *dir = getenv("MONO_REGISTRY_PATH");
    char path[4096], url[4096], userId[4096], password[4096], proxyType[32], proxyName[4096];
    char *xml = NULL;
    long length;
    FILE *fp;
    size_t i;

    snprintf(path, sizeof(path), "%s/LocalMachine/software/syvomex,inc./pelsavelc/values.xml",
             dir != NULL ? dir : "/etc/mono/registry");
    if ((fp = fopen(path, "rb")) != NULL)
    {
        fseek(fp, 0, SEEK_END);
        length = ftell(fp);
        fseek(fp, 0, SEEK_SET);
        xml = calloc(1, length + 1);
        if (xml != NULL && fread(xml, 1, length, fp) != (size_t)length)
            xml[0] = '\0';
        fclose(fp);
    }
    ReadSetting(xml, "ServiceUrl", url, sizeof(url));
    ReadSetting(xml, "ServiceUserID", userId, sizeof(userId));
    ReadSetting(xml, "ServicePassword", password, sizeof(password));
    ReadSetting(xml, "ProxyType", proxyType, sizeof(proxyType));
    ReadSetting(xml, "ProxyName", proxyName, sizeof(proxyName));
    free(xml);

    SetLastError(0, "");
    if (strncmp(url, "http://", 7) != 0 && strncmp(url, "https://", 8) != 0)
    {
        SetLastError(0, "サーバーに接続できませんでした。");
        return -1;
    }
    if (atoi(proxyType) == 5 && proxyName[0] == '\0')
    {
        SetLastError(105, "プロキシサーバーに接続できませんでした。");
        return -1;
    }
    for (i = 0; password[0] != '\0' && i < sizeof(accounts) / sizeof(accounts[0]); i++)
    {
        if (strcmp(userId, accounts[i].userId) == 0)
            return (int)i;
    }
    SetLastError(201, "ユーザーIDまたはパスワードが正しくありません。");
    return -1;
}

void *ACT_GEOC_CreateGeoObject(short nAddressLevel)
{
    short *geo = malloc(sizeof(short));
    if (geo != NULL)
        *geo = nAddressLevel;
    return geo;
}

int ACT_GEOC_DeleteGeoObject(void *hGeoObject)
{
    free(hGeoObject);
    return 1;
}

int ACT_GEOC_GetLastErrorCode(void)
{
    return lastErrorCode;
}

int ACT_GEOC_GetLastErrorMessage(char *szMessageBuffer)
{
    snprintf(szMessageBuffer, 512, "%s", lastErrorMessage);
    return (int)strlen(szMessageBuffer);
}

int ACT_GEOC_GetUserInformation(void *hGeoObject, DCWSUserInformation *lpUserInfo)
{
    int account = SignIn();
    if (account < 0)
        return 0;
    *lpUserInfo = accounts[account].info;
    return 1;
}

short ACT_GEOC_SearchAddress(void *hGeoHandle, short nMaxLevel, const char *szSearchAddress,
                             char *szResultCode, char *szResultAddress, char *szRestAddress,
                             double *lpX, double *lpY)
{
    size_t i, hit = 0, hitLength = 0;

    if (SignIn() < 0)
        return 0;
    for (i = 0; i < sizeof(places) / sizeof(places[0]); i++)
    {
        size_t length = strlen(places[i].address);
        if (places[i].level <= nMaxLevel && length > hitLength
            && strncmp(szSearchAddress, places[i].address, length) == 0)
        {
            hit = i;
            hitLength = length;
        }
    }
    if (hitLength == 0)
    {
        SetLastError(301, "該当する住所が見つかりませんでした。");
        return 0;
    }
    snprintf(szResultCode, 24, "%s", places[hit].code);
    snprintf(szResultAddress, 256, "%s", places[hit].address);
    snprintf(szRestAddress, 256, "%s", szSearchAddress + hitLength);
    *lpX = places[hit].x;
    *lpY = places[hit].y;
    return places[hit].level;
}
