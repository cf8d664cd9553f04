/*
 * Declares the managed half of a P/Invoke binding to PelsaVelC.dll: sequential structs laid out to
 * match native buffers, the fixed string lengths those layouts use, an address-level enum, and the
 * imported functions. ACT_GEOC_CreateGeoObject returns an IntPtr handle that the handle-taking
 * functions receive as their first argument, and ACT_GEOC_DeleteGeoObject receives it last.
 * Address and zip lookups come in single-item forms that pass StringBuilder buffers and ref
 * doubles, count/enum pairs that fill caller-allocated arrays, and batch forms that fill arrays of
 * the Full*Data structs in place. Strings cross the boundary as one-byte ANSI characters, so every
 * ByValTStr SizeConst is a byte count, and changing any Length value changes struct offsets.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ACT.PelsaVelC
{
    #region 空間オブジェクト構造体

    /// <summary>
    /// Sequential with Pack = 8 keeps declaration order and lets the doubles sit on 8-byte
    /// boundaries; three Int16 plus two bytes take 8 bytes, and the strings add 16+24+40+64+64+24 =
    /// 232, so ldX lands at offset 240 with no padding and the struct is 256 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct PelsaVelItem // 基本検索構造体
    {
        public Int16 nThisAdrLevel;  // 対象アドレス

        public Int16 nPrevAdrLevel;  // 上位階層

        public Int16 nNextAdrLevel;  // 下位階層

        public byte ucStatus;       // ステータス

        /// <summary>
        /// Fills the header out to 8 bytes so szZipCode starts at offset 8.
        /// </summary>
        public byte ucFiller;       // Filler

        /// <summary>
        /// ByValTStr marshals an inline char array of exactly SizeConst bytes; a longer managed
        /// string is truncated so the last byte stays a null terminator, which leaves 15 usable
        /// characters here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.ZipCode_D)]
        public String szZipCode;    // 郵便番号

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressCode_D)]
        public String szAddressCode;  // アドレスコード

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szAddressName;  // アドレス名称

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.KanaName_D)]
        public String szKanaName;    // ふりがな

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.KanaName_D)]
        public String szKataKanaName;  // カタカナ

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressCode_D)]
        public String szFiller;      // Filler

        /// <summary>
        /// Offset 240, reached without padding because the preceding 240 bytes are a multiple of 8.
        /// </summary>
        public double ldX;            // 緯度

        public double ldY;            // 経度
    };

    /// <summary>
    /// Header is 2+2+4 = 8 bytes, strings add 16+24+256 = 296, so ldX sits at 304 and ldY at 312,
    /// giving a 320-byte element for ACT_GEOC_EnumZipAddress arrays.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ActZipItem // 郵便番号構造体
    {
        public Int16 nAdrLevel;     // 階層

        public Int16 nFiller_s;     // フィラー（ショート型）

        public Int32 nFiller_l;     // フィラー（ロング型）

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.ZipCode_D)]
        public String szZipCode;    // 郵便番号

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressCode_D)]
        public String szAddressCode;  // アドレスコード

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szAddress;      // アドレス名称

        public double ldX;           // 緯度

        public double ldY;           // 経度
    };

    #endregion

    #region 検索用構造体

    //
    // 対象フルアドレス返却構造体
    //
    public struct PelsaVelFullAddressData
    {
        /// <summary>
        /// There is no StructLayout attribute here, but C# structs are Sequential by default; this
        /// 256-byte field puts nAdrLevel at offset 256.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szSearchAddress;  // 検索対象アドレス

        public Int16 nAdrLevel;       // 階層

        /// <summary>
        /// Six bytes after the 2-byte nAdrLevel bring the next string to offset 264; a 6-character
        /// ByValTStr leaves room for only 5 characters plus the null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public String ucFiller;     // フィラー

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressCode_D)]
        public String szResultCode;   // 対象アドレスコード

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szResultAddress;  // 対象アドレス

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szRestAddress;  // アドレス残

        /// <summary>
        /// After 264 + 24 + 256 + 256 the offset is 800, already a multiple of 8, so ldX is at 800
        /// and ldY at 808.
        /// </summary>
        public double ldX;            // 緯度

        public double ldY;            // 経度

        /// <summary>
        /// Embedded by value, not by pointer, so its 512 bytes start at offset 816 and the whole
        /// element is 1328 bytes.
        /// </summary>
        public PelsaVelLevelAddress LevelAddress;  // 各住所
    };

    //
    // 階層別住所返却構造体
    //
    public struct PelsaVelLevelAddress
    {
        /// <summary>
        /// Sizes sum to 256+40+40+40+40+40+40+16 = 512 bytes; szStreetName uses OazaName_D, which
        /// equals AddressName_D at 40.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szFullAddress;        // 全住所

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szPrefName;          // 編集用都道府県名称

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szCityName;          // 編集用市区町村

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.OazaName_D)]
        public String szStreetName;       // 編集用町字

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szBlockName;        // 編集用番地

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szHouseName;        // 編集用号

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressName_D)]
        public String szOtherName;        // その他

        /// <summary>
        /// The trailing 16 bytes bring the struct to exactly 512.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Code_D)]
        public String ucFiller;
    };

    //
    // 対象郵便番号返却構造体
    //
    public struct PelsaVelFullZipData
    {
        /// <summary>
        /// Layout is 16 + 2 + 6 = 24, then 24 + 256 for the result strings, putting ldX at 304, ldY
        /// at 312 and LevelAddress at 320, for 832 bytes per element.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.ZipCode_D)]
        public String szSearchZipCode;  // 検索対象郵便番号

        public Int16 nAdrLevel;       // 階層

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public String ucFiller;     // フィラー

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.AddressCode_D)]
        public String szResultCode;   // 対象アドレスコード

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Address_D)]
        public String szResultAddress;  // 対象アドレス

        public double ldX;            // 緯度

        public double ldY;            // 経度

        public PelsaVelLevelAddress LevelAddress;  // 各住所
    };

    #endregion

    /// <summary>
    /// const
    /// </summary>
    public static class Length
    {
        /// <summary>
        /// Used as the SizeConst of the four szExpand_Str fields.
        /// </summary>
        public const int Str64 = 64;            // 汎用64 

        /// <summary>
        /// Used directly as SizeConst, so a service code can hold at most 7 characters before the
        /// terminator.
        /// </summary>
        public const int ServiceCode = 8;                   // サービスコード
        public const int Code = 15;                         // 汎用コード 
        /// <summary>
        /// Each _D value is at least one more than its base length to hold the terminator, and
        /// every _D value in this class is a multiple of 8, which keeps following fields on 8-byte
        /// boundaries.
        /// </summary>
        public const int Code_D = Code + 1;                   // 汎用コード(NULL付き) 
        public const int Name = 255;                          // 汎用名称
        public const int Name_D = Name + 1;                   // 汎用名称(NULL付き) 
        public const int Address = 255;                         // 住所
        public const int Address_D = Address + 1;                   // 住所(NULL付き) 

        public const int ZipCode = 12;                          // 郵便コード
        /// <summary>
        /// 12 + 4 = 16 bytes.
        /// </summary>
        public const int ZipCode_D = ZipCode + 4;                  // 郵便コード(NULL付き)
        public const int AddressCode = 20;                          // 住所コード
        /// <summary>
        /// 20 + 4 = 24 bytes, which puts PelsaVelItem.szAddressName at offset 48.
        /// </summary>
        public const int AddressCode_D = AddressCode + 4;                 // 住所コード(NULL付き)

        public const int PrefName = 10;                         // 都道府県名
        public const int PrefName_D = PrefName + 6;                   // 都道府県名(NULL付き)

        public const int GunName = 10;                          // 郡名
        public const int GunName_D = GunName + 6;                    // 郡名(NULL付き)

        public const int CityName = 31;                         // 市区町村名
        public const int CityName_D = CityName + 1;                   // 市区町村名(NULL付き)

        public const int OazaName = 38;                         // 大字名
        public const int OazaName_D = OazaName + 2;                   // 大字名(NULL付き)

        public const int AzaName = 38;                         // 字名
        public const int AzaName_D = AzaName + 2;                     // 字名(NULL付き)

        public const int BanName = 12;                         // 番地名
        /// <summary>
        /// Set to 16 outright instead of being derived from BanName.
        /// </summary>
        public const int BanName_D = 16;                   // 番地名(NULL付き)

        public const int GouName = 12;                         // 号名
        public const int GouName_D = 16;                    // 号名(NULL付き)

        public const int AddressName = 38;
        /// <summary>
        /// The name fields of PelsaVelItem and PelsaVelLevelAddress use this 40-byte size, not the
        /// per-level sizes above it.
        /// </summary>
        public const int AddressName_D = 40;

        public const int KanaName = 62;
        /// <summary>
        /// Used for both kana fields of PelsaVelItem, 128 bytes together.
        /// </summary>
        public const int KanaName_D = 64;

        public const int BlockName = 20;
        public const int BlockName_D = 24;

        public const int HouseName = 20;
        public const int HouseName_D = 24;
    }

    /// <summary>
    /// 階層
    /// AddressLevel
    /// </summary>
    public enum AddressLevel
    {
        /// <summary>
        /// Every non-zero member is a distinct power of two, so values can be OR-combined; the
        /// native functions take Int16 levels, so a cast from this int-based enum is needed.
        /// </summary>
        None = 0,
        Pref = 1,	    // 都道府県
        City = 2,       // 市区町村
        Town = 4,	    // 町
        Street = 8,     // 丁目
        Block = 16,      // 番地
        House = 32,      // 号
        Site = 64,	    // 地区
    }

    /// <summary>
    /// ライブラリの一部の関数でライブラリの操作権限がないため、操作に必要な情報を認証局から取得する構造体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct DCWSUserInformation
    {
        /// <summary>
        /// Layout: 64+64 = 128, fourteen ints add 56 for 184, szServiceCode brings it to 192,
        /// nMaxConnection to 196, szDummy to 208, the four expansion ints to 224, and the four
        /// 64-byte strings to 480 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szMemberKind;     // 会員種別

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public String szExpiryDate;      // 有効期限

        public int nCalcInterval;          	// クライアントから発行する	ACT_Qlink::CalcRoute()実行の最小間隔(ms)
        public int nCalcRouteMaxLocs;      	// Qlinkで指定できる経由地の数 ACT_Qlink::CalcRoute()
        public int nCalcOptRouteMaxLocs;   	// △外で指定で来る訪問地点数 ACT_Qlink::CalcOptRoute()
        public int nCalcAreaMaxTime;       	// 分析最大時間(sec)
        public int nCalcAreaMaxDist;       	// 分析最大距離(m)
        public int nCalcAreaMaxLocs;       	// 分析最大地点数

        public int nGeoMaxAddressLevel;    	// quickGeoCoding API対象の最大住所階層
        public int nGeoInterval;           	// Geo系API実行間隔（最大探索レベルによって実行間隔が異なる） API共通
        public int nGeoEnumInterval;       	// enum系API実行間隔（最大探索レベルによって実行間隔が異なる）
        public int nGeoMaxLocs;            	// 利用可能最大探索数（Geo系APIで探索できるアドレス数）

        public int nCalcCount;             	// 利用済みACT_QLink::CalcRoute()回数
        public int nMaxCalcCount;          	// 契約上最大ACT_QLink::CalcRoute()回数
        public int nGeoCount;              	// 利用済みジオコーディング回数(件数)
        public int nMaxGeoCount;           	// 契約上最大ジオコーディング回数(件数)

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.ServiceCode)]
        public String szServiceCode;        // 利用中サービスコード

        public int nMaxConnection;         	// Func.仮同時アクセス数

        /// <summary>
        /// These 12 bytes take the offset from 196 to 208.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public String szDummy;        // ダミー情報。

        // 拡張パラメータ
        public int nExpand_I32_1Integer;
        public int nExpand_I32_2Integer;
        public int nExpand_I32_3Integer;
        public int nExpand_I32_4Integer;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Str64)]
        public String szExpand_Str_1;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Str64)]
        public String szExpand_Str_2;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Str64)]
        public String szExpand_Str_3;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Length.Str64)]
        public String szExpand_Str_4;
    }

    /// <summary>
    /// Being internal, this class keeps the nested public NativeMethods reachable only from this
    /// assembly.
    /// </summary>
    internal static class PelsaVelC
    {

        #region 文字列のインポート

        public static class NativeMethods
        {
            // 基本関数
            [DllImport("PelsaVelC.dll")]
            public static extern Int32 ACT_GEOC_GetLibVersion();

            /// <summary>
            /// A bool return is marshaled from a 4-byte Win32 BOOL by default, where any non-zero
            /// value reads as true.
            /// </summary>
            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_IsActivated();

            /// <summary>
            /// The returned IntPtr is the handle that the hGeoObject and hGeoHandle parameters
            /// below take; the level argument is an Int16, so AddressLevel values need a cast.
            /// </summary>
            [DllImport("PelsaVelC.dll")]
            public static extern IntPtr ACT_GEOC_CreateGeoObject(Int16 nAddressLevel);

            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_DeleteGeoObject(IntPtr hGeoObject);

            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_SetItrfOn(IntPtr hGeoObject);

            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_SetItrfOff(IntPtr hGeoObject);

            [DllImport("PelsaVelC.dll")]
            public static extern Int32 ACT_GEOC_GetDatum(IntPtr hGeoObject);

            [DllImport("PelsaVelC.dll")]
            public static extern Int16 ACT_GEOC_GetUpperAddressLevel(IntPtr hGeoObject, Int16 nThisAddressLevel);

            [DllImport("PelsaVelC.dll")]
            public static extern Int16 ACT_GEOC_GetLowerAddressLevel(IntPtr hGeoObject, Int16 nThisAddressLevel);

            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_IsAvailableAddressLevel(Int16 nAddressLevel);

            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_IsValidAddressLevel(IntPtr hGeoObject, Int16 nAddressLevel);

            /// <summary>
            /// CharSet.Ansi with BestFitMapping off and ThrowOnUnmappableChar on makes a character
            /// with no ANSI equivalent raise an exception instead of being silently replaced; the
            /// StringBuilder's Capacity sets the native buffer size, so it should agree with
            /// nNameBufferSize.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern IntPtr ACT_GEOC_GetAddressLevelString(Int16 nAddressLevel, StringBuilder szNameBuffer, int nNameBufferSize);

            /// <summary>
            /// Each StringBuilder is an in/out buffer sized by its Capacity, and lpX and lpY are
            /// copied in and back out; PelsaVelFullAddressData carries the same values with
            /// Address_D and AddressCode_D sizes.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern Int16 ACT_GEOC_SearchAddress(IntPtr hGeoHandle, Int16 nMaxLevel,
                                              StringBuilder szSearchAddress,
                                              StringBuilder szResultCode,
                                              StringBuilder szResultAddress,
                                              StringBuilder szRestAddress,
                                              ref double lpX,
                                              ref double lpY);

            /// <summary>
            /// Call this before the Enum function to learn how many PelsaVelItem elements to
            /// allocate.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern int ACT_GEOC_CountAddressDataByCode(IntPtr hGeoHandle, Int16 nAddressLevel, StringBuilder szAddressCode);

            /// <summary>
            /// PelsaVelItem holds strings and so is not blittable; without [In, Out] the array
            /// would be copied in only, and the results would never reach the managed elements;
            /// nNumBufferSize is an element count.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern int ACT_GEOC_EnumAddressDataByCode(IntPtr hGeoHandle, Int16 nAddressLevel,
                                                    StringBuilder szAddressCode,
                                                    int nNumBufferSize,
                                                    [In, Out] PelsaVelItem[] lpAddressData);

            /// <summary>
            /// The ref struct is marshaled both ways, so the caller's PelsaVelItem receives the
            /// fields written natively.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern bool ACT_GEOC_GetAddressDataByCode(IntPtr hGeoObject,
                                             StringBuilder szAddressCode,
                                             ref PelsaVelItem lpAddressData);

            /// <summary>
            /// The buffer size is a uint here, while the other size parameters in this class are
            /// int.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern Int16 ACT_GEOC_CreateFullAddressByCode(IntPtr hGeoObject, StringBuilder szAddressCode,
                                                         StringBuilder szAddressBuffer, uint nBufferSize);

            /// <summary>
            /// ldX and ldY go in by value; lpAddressData and lpMeter come back through ref.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern bool ACT_GEOC_GetNearestAddress(IntPtr hGeoObject, double ldX, double ldY,
                                               StringBuilder szCompleteAddress, ref PelsaVelItem lpAddressData,
                                               ref double lpMeter);

            /// <summary>
            /// The flag is an int here but a uint in ACT_GEOC_SearchZipCodeBatch; both are 32 bits,
            /// so the same bit pattern passes either way.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern bool ACT_GEOC_SearchZipCode(IntPtr hGeoHandle, int unSearchFlag,
                                           StringBuilder szSearchZipCode,
                                           StringBuilder szResultCode,
                                           StringBuilder szResultAddress,
                                           ref double lpX, ref double lpY);

            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern int ACT_GEOC_CountZipAddress(IntPtr hGeoHandle, StringBuilder szSearchZipCode);

            /// <summary>
            /// Each element of lpZipAddressData is a 320-byte ActZipItem, and [In, Out] copies the
            /// filled elements back.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern int ACT_GEOC_EnumZipAddress(IntPtr hGeoHandle, StringBuilder szSearchZipCode,
                                             int nNumBufferSize,
                                             [In, Out] ActZipItem[] lpZipAddressData);

            /// <summary>
            /// A StringBuilder cannot be marshaled as a return value, so the returned char* of this
            /// and ACT_GEOC_ExpandZipCode comes back as an IntPtr.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern IntPtr ACT_GEOC_NormalizeZipCode(StringBuilder szZipCode);

            /// <summary>
            /// The returned IntPtr can be read with Marshal.PtrToStringAnsi; nMaxBufferSize pairs
            /// with the StringBuilder's Capacity.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern IntPtr ACT_GEOC_ExpandZipCode(StringBuilder szZipCode, int nMaxBufferSize);

            /// <summary>
            /// The code is a String rather than a StringBuilder, so it is marshaled as an
            /// input-only ANSI copy, and the 512-byte PelsaVelLevelAddress returns through ref.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern Int16 ACT_GEOC_GetLevelAddressDataByCode(IntPtr hGeoHandle, String szAddressCode,
                                                ref PelsaVelLevelAddress lpLevelAddress);

            // バッチ検索受け渡し構造体対応関数

            [DllImport("PelsaVelC.dll")]
            public static extern int ACT_GEOC_GetMaxCountForOneTry(IntPtr hGeoHandle);

            /// <summary>
            /// No CharSet is given, so the default ANSI marshaling applies to the struct strings;
            /// [In, Out] sends each element's szSearchAddress in and copies the result fields back
            /// into the same array.
            /// </summary>
            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_SearchAddressBatch( IntPtr hGeoHandle, Int16 nMaxLevel, 
                                               int nNumFullAddressData, [In, Out] PelsaVelFullAddressData[] lpFullAddressData);
            
            /// <summary>
            /// nNumFullZipData counts elements of 832 bytes each; szSearchZipCode goes in and the
            /// result fields come back through [In, Out].
            /// </summary>
            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_SearchZipCodeBatch( IntPtr hGeoHandle, uint unSearchFlag, 
                                                int nNumFullZipData, [In, Out] PelsaVelFullZipData[] lpFullZipData);

            // 共通関数
            [DllImport("PelsaVelC.dll")]
            public static extern Int32 ACT_GEOC_GetLastErrorCode();

            /// <summary>
            /// No size argument is passed, so the only bound on the message buffer is the
            /// StringBuilder's Capacity.
            /// </summary>
            [DllImport("PelsaVelC.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern int ACT_GEOC_GetLastErrorMessage(StringBuilder szMessageBuffer);

            /// <summary>
            /// Fills the 480-byte DCWSUserInformation through ref, including its usage counters and
            /// contract limits.
            /// </summary>
            [DllImport("PelsaVelC.dll")]
            public static extern bool ACT_GEOC_GetUserInformation(IntPtr hGeoObject, ref DCWSUserInformation lpUserInfo );

            #endregion
        }
    }
}
