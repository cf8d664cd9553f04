/*
 * Edits the connection settings of a distance-calculation service client: account ID and password,
 * service URL, maximum concurrent connections, and proxy options. All of these are stored as
 * values under one key in HKEY_LOCAL_MACHINE. On load, LoadUserSettings reads and decrypts the
 * stored values, ApplyUserSettingsToControls fills the controls, and a stored legacy URL is
 * replaced by the default one. Saving runs the reverse path: GetUserSettingsFromControls, then
 * IsValidUserSettings (code page 932 byte limits and the port range), then SaveUserSettings, which
 * encrypts both passwords before writing. The changed_ flag is set by every edit handler and
 * cleared after loading and after a successful save; closing the form and both test buttons use it
 * to decide whether to ask about saving first. Each test button creates a native geo object, calls
 * one native query, shows the outcome, and deletes the object in a finally block.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GCWSSet
{
    /// <summary>
    /// メインフォームクラスです。
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 距離計算サービスの標準URLです。
        /// </summary>
        private const string DefaultUrl = "https://distcalc.example/rest/distcalc/v1/";

        /// <summary>
        /// Webサービス(レガシー版)のURLです。
        /// </summary>
        private const string OldUrl = "https://distcalc.example/DCAdmin/Admin.asmx";

        /// <summary>
        /// 設定変更フラグです。
        /// </summary>
        private bool changed_;

        /// <summary>
        /// InitializeComponent never assigns this container, so it can stay null; Dispose checks
        /// for null before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBoxProxy;
        private System.Windows.Forms.TextBox textBoxProxyUrl;
        private System.Windows.Forms.Label labelProxyUrl;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxPassword;
        private System.Windows.Forms.TextBox textBoxUserID;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelUserID;
        private System.Windows.Forms.RadioButton radioButtonNotUse;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxProxyPassword;
        private System.Windows.Forms.TextBox textBoxProxyUserID;
        private System.Windows.Forms.Label labelProxyPassword;
        private System.Windows.Forms.Label labelProxyUserID;
        private System.Windows.Forms.TextBox textBoxProxyPort;
        private System.Windows.Forms.Label labelProxyPort;
        private System.Windows.Forms.RadioButton radioButtonUseScript;
        private System.Windows.Forms.Button buttonWrite;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.TextBox textBoxUrl;
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.RadioButton radioButtonUseWpad;
        private System.Windows.Forms.RadioButton radioButtonUseIE;
        private System.Windows.Forms.RadioButton radioButtonUseDefault;
        private System.Windows.Forms.TextBox textBoxProxyScriptUrl;
        private System.Windows.Forms.Label labelScriptUrl;
        private System.Windows.Forms.RadioButton radioButtonUseInput;
        private System.Windows.Forms.Button buttonUserInfo;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// InitializeComponent sets no Minimum or Maximum, so the control keeps the NumericUpDown
        /// default range of 0 to 100. The text of label2 says that 0 means the account's own
        /// maximum, and ApplyUserSettingsToControls replaces any stored value outside the range
        /// with 0.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownMaxConnection;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// MainFormクラスのコンストラクタです。
        /// </summary>
        public MainForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要な処理
            //
            InitializeComponent();
        }

        /// <summary>
        /// UI を更新します。
        /// </summary>
        private void UpdateUI()
        {
            // The script URL field is enabled only for the script option, and the server name and
            // port only for the direct-input option. For example, choosing the Windows-settings
            // option disables both groups but leaves the proxy credentials enabled.
            labelScriptUrl.Enabled = radioButtonUseScript.Checked;
            textBoxProxyScriptUrl.Enabled = radioButtonUseScript.Checked;

            labelProxyUrl.Enabled = radioButtonUseInput.Checked;
            labelProxyPort.Enabled = radioButtonUseInput.Checked;
            textBoxProxyUrl.Enabled = radioButtonUseInput.Checked;
            textBoxProxyPort.Enabled = radioButtonUseInput.Checked;

            // Proxy credentials stay editable for every option except "no proxy", because any of
            // the five proxy modes can need authentication.
            bool isUseProxy = !radioButtonNotUse.Checked;
            labelProxyUserID.Enabled = isUseProxy;
            labelProxyPassword.Enabled = isUseProxy;
            textBoxProxyUserID.Enabled = isUseProxy;
            maskedTextBoxProxyPassword.Enabled = isUseProxy;
        }

        /// <summary>
        /// プロキシに起因するエラーであるかどうかを取得します。
        /// </summary>
        /// <param name="errorCode">エラーコード</param>
        /// <returns>
        /// プロキシに起因するエラーであれば <see langword="true"/>、
        /// そうではなければ <see langword="false"/>。
        /// </returns>
        private static bool IsProxyErrorCode(int errorCode)
        {
            // The range is inclusive at both ends, so only error code 105 is treated as a proxy
            // failure. ShowPelsaVelCErrorMessage uses this test to choose the proxy message over
            // the native error text.
            return (errorCode >= 105 && errorCode <= 105);
        }

        /// <summary>
        /// レジストリからユーザー設定を読み込みます。
        /// </summary>
        /// <returns>読み込んだユーザー設定。失敗した場合は <see langword="null"/>。</returns>
        private UserSettings LoadUserSettings()
        {
            // Each field is filled from its registry value, or from that value's default when the
            // value is missing.
            var userSettings = new UserSettings();

            // CreateSubKey opens the key for writing and creates it if it does not exist. The
            // using declaration disposes the key when the method exits, including on the early
            // return below.
            using var regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegConstants.PelsaVelCKey);
            // A null key means the key could not be opened. The user is told, and the null result
            // makes ApplyUserSettingsToControls leave the controls at their designer defaults.
            if (regKey == null)
            {
                MessageBox.Show(
                    this,
                    Message.NotOpenPelsaVelRegKey,
                    Message.NotOpenPelsaVelRegKeyTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                return null;
            }

            // ToString turns the stored object into text. A missing value yields the empty
            // default, so the user ID is never null.
            userSettings.UserID = regKey.GetValue(RegConstants.ServiceUserID, "").ToString();
            // Passwords are stored encrypted by SaveUserSettings and decrypted here. Any exception
            // thrown here propagates to the catch in MainForm_Load, which shows the read error.
            userSettings.Password = CryptoUtilities.DecryptString(regKey.GetValue(RegConstants.ServicePassword, "").ToString());
            // Unlike LoadUserIdAndUrl, a missing URL falls back to DefaultUrl here. A first run
            // therefore shows the standard service address.
            userSettings.Url = regKey.GetValue(RegConstants.ServiceUrl, DefaultUrl).ToString();
            // The direct cast needs a boxed int, which is what a DWORD registry value or the
            // default 0 yields. SaveUserSettings writes this value as a DWORD.
            userSettings.MaxConnection = (int)regKey.GetValue(RegConstants.ServiceMaxConnection, 0);

            // Convert.ToInt32 accepts either a boxed DWORD or a numeric string. A value outside
            // 0–5 is later mapped to "no proxy" by ApplyUserSettingsToControls.
            userSettings.ProxyType = Convert.ToInt32(regKey.GetValue(RegConstants.ProxyType, 0), System.Globalization.CultureInfo.InvariantCulture);
            userSettings.ProxyScriptUrl = regKey.GetValue(RegConstants.ProxyScriptUrl, "").ToString();
            userSettings.ProxyName = regKey.GetValue(RegConstants.ProxyName, "").ToString();
            userSettings.ProxyPort = regKey.GetValue(RegConstants.ProxyPort, "").ToString();
            userSettings.ProxyUserID = regKey.GetValue(RegConstants.ProxyUserID, "").ToString();
            userSettings.ProxyPassword = CryptoUtilities.DecryptString(regKey.GetValue(RegConstants.ProxyPassword, "").ToString());

            // The returned object holds plain-text passwords. Only SaveUserSettings encrypts them
            // again.
            return userSettings;
        }

        /// <summary>
        /// コントロールにユーザー設定を反映します。
        /// </summary>
        /// <param name="userSettings">ユーザー設定</param>
        private void ApplyUserSettingsToControls(UserSettings userSettings)
        {
            // A null argument leaves every control untouched. MainForm_Load passes the null that
            // LoadUserSettings returns when the key cannot be opened.
            if (userSettings == null)
                return;

            // Setting the Text properties raises the TextChanged handlers, which set changed_.
            // MainForm_Load therefore clears the flag after this method returns.
            textBoxUserID.Text = userSettings.UserID;
            maskedTextBoxPassword.Text = userSettings.Password;
            textBoxUrl.Text = userSettings.Url;
            try
            {
                // The NumericUpDown Value setter throws ArgumentOutOfRangeException outside
                // Minimum–Maximum. For example, a stored 150 with the default maximum of 100 falls
                // back to 0 here.
                this.numericUpDownMaxConnection.Value = userSettings.MaxConnection;
            }
            catch
            {
                this.numericUpDownMaxConnection.Value = decimal.Zero;
            }

            // Checking one button unchecks the others in the group and raises
            // RadioButtonNotUse_CheckedChanged for both of them. That refreshes the enabled state
            // and sets changed_.
            switch (userSettings.ProxyType)
            {
                case (int)ProxyType.NoUse:
                    radioButtonNotUse.Checked = true;
                    break;
                case (int)ProxyType.WinHttpDefault:
                    radioButtonUseDefault.Checked = true;
                    break;
                case (int)ProxyType.IE:
                    radioButtonUseIE.Checked = true;
                    break;
                case (int)ProxyType.Auto:
                    radioButtonUseWpad.Checked = true;
                    break;
                case (int)ProxyType.Script:
                    radioButtonUseScript.Checked = true;
                    break;
                case (int)ProxyType.UserInput:
                    radioButtonUseInput.Checked = true;
                    break;
                default:
                    // An unknown stored number, such as 9, is shown as "no proxy" instead of
                    // leaving every button unchecked.
                    radioButtonNotUse.Checked = true;
                    break;
            }

            // All proxy fields are filled whatever type was chosen, so values for inactive modes
            // are kept and saved again.
            textBoxProxyScriptUrl.Text = userSettings.ProxyScriptUrl;
            textBoxProxyUrl.Text = userSettings.ProxyName;
            textBoxProxyPort.Text = userSettings.ProxyPort;
            textBoxProxyUserID.Text = userSettings.ProxyUserID;
            maskedTextBoxProxyPassword.Text = userSettings.ProxyPassword;
        }

        /// <summary>
        /// コントロールからユーザー設定を取得します。
        /// </summary>
        /// <returns>ユーザー設定。</returns>
        private UserSettings GetUserSettingsFromControls()
        {
            // Disabled fields are read too. Data for proxy modes that are not selected survives a
            // save.
            var userSettings = new UserSettings
            {
                UserID = textBoxUserID.Text,
                Password = maskedTextBoxPassword.Text,
                Url = textBoxUrl.Text,
                MaxConnection = (int)this.numericUpDownMaxConnection.Value,

                ProxyScriptUrl = textBoxProxyScriptUrl.Text,
                ProxyName = textBoxProxyUrl.Text,
                ProxyPort = textBoxProxyPort.Text,
                ProxyUserID = textBoxProxyUserID.Text,
                ProxyPassword = maskedTextBoxProxyPassword.Text
            };

            // The first checked button wins, and if none of the first five is checked the type
            // falls back to UserInput. The numbers written are the ProxyType enum values that
            // ApplyUserSettingsToControls maps back.
            if (radioButtonNotUse.Checked)
                userSettings.ProxyType = (int)ProxyType.NoUse;
            else if (radioButtonUseDefault.Checked)
                userSettings.ProxyType = (int)ProxyType.WinHttpDefault;
            else if (radioButtonUseIE.Checked)
                userSettings.ProxyType = (int)ProxyType.IE;
            else if (radioButtonUseWpad.Checked)
                userSettings.ProxyType = (int)ProxyType.Auto;
            else if (radioButtonUseScript.Checked)
                userSettings.ProxyType = (int)ProxyType.Script;
            else
                userSettings.ProxyType = (int)ProxyType.UserInput;

            return userSettings;
        }

        /// <summary>
        /// ユーザー設定が正しいかどうかを確認します。
        /// </summary>
        /// <param name="userSettings">確認するユーザー設定</param>
        /// <returns>正しければ <see langword="true"/>。そうでなければ <see langword="false"/>。</returns>
        private bool IsValidUserSettings(UserSettings userSettings)
        {
            // Every failed check adds one line, so the user sees all problems in one dialog
            // instead of fixing them one at a time.
            var message = new StringBuilder();

            // Limits are in code page 932 bytes, not characters. Thirty-two full-width characters
            // count 64 bytes and exceed the limit of 63, while 63 ASCII characters pass.
            if (!IsLessOrEqualMaxByte(userSettings.UserID, (int)UserSettingsMaxByte.ServiceUserID))
            {
                message.AppendLine(Message.ServiceUserIDOverMax);
            }
            if (!IsLessOrEqualMaxByte(userSettings.Password, (int)UserSettingsMaxByte.ServicePassword))
            {
                message.AppendLine(Message.ServicePasswordOverMax);
            }
            if (!IsLessOrEqualMaxByte(userSettings.Url, (int)UserSettingsMaxByte.ServiceUrl))
            {
                message.AppendLine(Message.ServiceUrlOverMax);
            }
            if (!IsLessOrEqualMaxByte(userSettings.ProxyScriptUrl, (int)UserSettingsMaxByte.ProxyScriptUrl))
            {
                message.AppendLine(Message.ProxyScriptUrlOverMax);
            }
            if (!IsLessOrEqualMaxByte(userSettings.ProxyName, (int)UserSettingsMaxByte.ProxyName))
            {
                message.AppendLine(Message.ProxyNameOverMax);
            }
            // The range check runs only when the port passes the length check, so one field never
            // produces two messages.
            if (!IsLessOrEqualMaxByte(userSettings.ProxyPort, (int)UserSettingsMaxByte.ProxyPort))
            {
                message.AppendLine(Message.ProxyPortOverMax);
            }
            else if (!IsValidPort(userSettings))
            {
                message.AppendLine(Message.ProxyPortInvalid);
            }
            if (!IsLessOrEqualMaxByte(userSettings.ProxyUserID, (int)UserSettingsMaxByte.ProxyUserID))
            {
                message.AppendLine(Message.ProxyUserIDOverMax);
            }
            if (!IsLessOrEqualMaxByte(userSettings.ProxyPassword, (int)UserSettingsMaxByte.ProxyPassword))
            {
                message.AppendLine(Message.ProxyPasswordOverMax);
            }

            if (message.Length > 0)
            {
                // AppendLine ends every message with Environment.NewLine ("\r\n" on Windows, "\n"
                // under Mono). Removing its length drops only the final line break. For example,
                // "A\r\nB\r\n" becomes "A\r\nB".
                message.Remove(message.Length - Environment.NewLine.Length, Environment.NewLine.Length);

                // The dialog shows the joined messages, and false makes SaveSettings stop before
                // anything is written.
                MessageBox.Show(
                    this,
                    message.ToString(),
                    Message.InputValidationErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ポート番号が正しいかどうかを取得します。
        /// </summary>
        /// <param name="userSettings">確認するユーザー設定</param>
        /// <returns>正しければ <see langword="true"/>。そうでなければ <see langword="false"/>。</returns>
        private static bool IsValidPort(UserSettings userSettings)
        {
            // An empty port is accepted, so the modes that need no port can be saved without one.
            if (!string.IsNullOrEmpty(userSettings.ProxyPort))
            {
                int portResult;
                // int.TryParse uses the current culture, so surrounding whitespace or a sign is
                // allowed. "8080" passes, "abc" fails to parse, and "-1" parses but fails the
                // range check.
                if (int.TryParse(userSettings.ProxyPort, out portResult))
                {
                    // Both ends are inclusive: 0 and 65535 pass, and 65536 fails.
                    if (portResult < 0 || portResult > 65535)
                        return false;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// レジストリにユーザー設定を保存します。
        /// </summary>
        /// <param name="userSettings">ユーザー設定</param>
        /// <returns>保存に成功したら <see langword="true"/>、失敗したら <see langword="false"/>。</returns>
        private bool SaveUserSettings(UserSettings userSettings)
        {
            // Unlike ApplyUserSettingsToControls, a null argument is treated as a caller error,
            // not silently skipped.
            if (userSettings == null)
                throw new ArgumentNullException("userSettings");

            // Disposing the key at the end writes the values out at once. Mono otherwise writes its
            // registry files a few seconds later, after the library may already have read them.
            using var regKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(RegConstants.PelsaVelCKey);
            if (regKey == null)
            {
                MessageBox.Show(
                    this,
                    Message.NotOpenPelsaVelRegKey,
                    Message.NotOpenPelsaVelRegKeyTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                return false;
            }

            // Each value is written with an explicit kind, so later reads get a string or a boxed
            // int as LoadUserSettings expects.
            regKey.SetValue(RegConstants.ServiceUserID, userSettings.UserID, Microsoft.Win32.RegistryValueKind.String);
            // The password goes through CryptoUtilities.EncryptString before storage.
            // LoadUserSettings reverses this with DecryptString.
            regKey.SetValue(RegConstants.ServicePassword, CryptoUtilities.EncryptString(userSettings.Password), Microsoft.Win32.RegistryValueKind.String);
            regKey.SetValue(RegConstants.ServiceUrl, userSettings.Url, Microsoft.Win32.RegistryValueKind.String);
            // MaxConnection is stored as a DWORD. The int cast in LoadUserSettings relies on this
            // kind.
            regKey.SetValue(RegConstants.ServiceMaxConnection, userSettings.MaxConnection, Microsoft.Win32.RegistryValueKind.DWord);

            // ProxyType is stored as a DWORD holding a ProxyType enum number, so renumbering the
            // enum would change the meaning of saved settings.
            regKey.SetValue(RegConstants.ProxyType, userSettings.ProxyType, Microsoft.Win32.RegistryValueKind.DWord);
            regKey.SetValue(RegConstants.ProxyScriptUrl, userSettings.ProxyScriptUrl, Microsoft.Win32.RegistryValueKind.String);
            regKey.SetValue(RegConstants.ProxyName, userSettings.ProxyName, Microsoft.Win32.RegistryValueKind.String);
            regKey.SetValue(RegConstants.ProxyPort, userSettings.ProxyPort, Microsoft.Win32.RegistryValueKind.String);
            regKey.SetValue(RegConstants.ProxyUserID, userSettings.ProxyUserID, Microsoft.Win32.RegistryValueKind.String);
            regKey.SetValue(RegConstants.ProxyPassword, CryptoUtilities.EncryptString(userSettings.ProxyPassword), Microsoft.Win32.RegistryValueKind.String);

            // Reaching this line means every SetValue call completed. Any exception from them
            // propagates to the catch in SaveSettings.
            return true;
        }

        /// <summary>
        /// 設定を保存します。
        /// </summary>
        /// <returns>
        /// 保存に成功した場合は <see langword="true"/>。
        /// 保存に失敗した場合は <see langword="false"/>。
        /// </returns>
        private bool SaveSettings()
        {
            // Sequence: read the controls, validate, write, then confirm. Validation failures
            // return false without the generic write-error dialog, because IsValidUserSettings has
            // already shown its own dialog.
            try
            {
                // ユーザー設定
                var userSettings = GetUserSettingsFromControls();
                if (!IsValidUserSettings(userSettings))
                    return false;

                // 保存
                if (SaveUserSettings(userSettings))
                {
                    MessageBox.Show(
                        this,
                        Message.WriteReg,
                        Message.WriteRegTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    // The flag is cleared only after a successful write. A failed or rejected save
                    // still triggers the prompt on close.
                    changed_ = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception from reading, validating, encrypting or writing ends here and
                // returns false. MainForm_FormClosing uses that result to keep the form open.
                MessageBox.Show(
                    this,
                    Message.WriteRegError,
                    Message.WriteRegErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                return false;
            }
        }

        /// <summary>
        /// SJIS に変換した文字列のバイト数の最大値がバイト数以下であるかどうかを取得します。
        /// </summary>
        /// <param name="str">確認する文字列。</param>
        /// <param name="maxByte">最大バイト数。</param>
        /// <returns>以下であれば <see langword="true"/>、そうでなければ <see langword="false"/>。</returns>
        private static bool IsLessOrEqualMaxByte(string str, int maxByte)
        {
            // Code page 932 is Shift_JIS. A full-width character counts two bytes and an ASCII
            // character one.
            var enc = System.Text.Encoding.GetEncoding(932);
            // GetByteCount throws on null. Callers pass TextBox text or registry strings, which
            // are never null here.
            return enc.GetByteCount(str) <= maxByte;
        }

        /// <summary>
        /// 距離計算サービス設定を取得します。
        /// </summary>
        /// <param name="userID">ユーザーID。</param>
        /// <param name="url">URL。</param>
        private static void LoadUserIdAndUrl(out string userID, out string url)
        {
            // Opens the key read-only and swallows every failure. The user-information dialog then
            // gets empty strings instead of an error.
            try
            {
                using var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegConstants.PelsaVelCKey);
                if (regKey != null)
                {
                    userID = regKey.GetValue(RegConstants.ServiceUserID, "").ToString();
                    url = regKey.GetValue(RegConstants.ServiceUrl, "").ToString();
                    return;
                }
            }
            catch
            {
                // NOP
            }

            // This is reached both when the key is missing and when opening or reading it throws.
            userID = "";
            url = "";
        }

        /// <summary>
        /// 距離計算サービスのエラーメッセージを表示します。
        /// </summary>
        /// <param name="baseMessage">表示する基本メッセージ。</param>
        /// <param name="title">表示するタイトル。</param>
        private void ShowPelsaVelCErrorMessage(string baseMessage, string title)
        {
            // Reads the error left by the most recent native call, so callers invoke this method
            // right after the call that failed.
            int errorCode = ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_GetLastErrorCode();
            // A zero code after a failure shows the generic communication message. The caller's
            // baseMessage is not used in this case.
            if (errorCode == 0)
            {
                MessageBox.Show(
                    this,
                    Message.ConnectionError,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
            else if (IsProxyErrorCode(errorCode))
            {
                // A proxy error code shows the proxy message in place of the native error text.
                MessageBox.Show(
                    this,
                    Message.ProxyError,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
            else
            {
                // The native function fills this StringBuilder as an output buffer with capacity
                // 512. Its text is appended after the caller's message and a blank line.
                var errorMessage = new StringBuilder(512);
                ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_GetLastErrorMessage(errorMessage);
                MessageBox.Show(
                    this,
                    baseMessage + Environment.NewLine
                        + Environment.NewLine
                        + errorMessage.ToString(),
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// フォーム読み込みイベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Declared outside the try so the URL check below can still see the settings when
            // ApplyUserSettingsToControls throws.
            UserSettings userSettings = null;
            try
            {
                // 設定読み込み
                userSettings = LoadUserSettings();
                // A null result from LoadUserSettings has already shown its own dialog, and
                // ApplyUserSettingsToControls then does nothing.
                ApplyUserSettingsToControls(userSettings);
            }
            catch
            {
                MessageBox.Show(
                    this,
                    Message.ReadRegError,
                    Message.ReadRegErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }

            // Called explicitly because no CheckedChanged event fires when the loaded type is "no
            // proxy", which is already checked by the designer.
            UpdateUI();

            // Loading set changed_ through the change handlers. Clearing it here means only later
            // user edits count.
            changed_ = false;

            // The comparison is case-insensitive. When the stored URL is the legacy address, it is
            // replaced in memory and in the text box but not in the registry.
            if (userSettings != null
                && string.Compare(userSettings.Url, OldUrl, StringComparison.InvariantCultureIgnoreCase) == 0
                )
            {
                userSettings.Url = DefaultUrl;
                textBoxUrl.Text = DefaultUrl;
                // Marking the form changed makes closing or either test button ask to save, which
                // writes the new URL.
                changed_ = true;
            }
        }

        /// <summary>
        /// フォーム終了イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // When the user answers No, the form closes and the edits are discarded.
            if (changed_)
            {
                var result = MessageBox.Show(
                        this,
                        Message.SaveUserSettings,
                        Message.SaveUserSettingsTitle,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Cancelling keeps the form open after a rejected or failed save, so the input
                    // can be corrected.
                    if (!SaveSettings())
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// 設定保存ボタンのクリックイベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void ButtonWrite_Click(object sender, System.EventArgs e)
        {
            // The previous cursor is saved so the finally block can restore it whatever
            // SaveSettings does.
            var tmp = Cursor.Current;
            try
            {
                // The save result is ignored here, because SaveSettings already shows a dialog for
                // each outcome.
                Cursor.Current = Cursors.WaitCursor;

                // 設定の保存
                SaveSettings();
            }
            finally
            {
                Cursor.Current = tmp;
            }
        }

        /// <summary>
        /// 閉じるボタンのクリックイベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void ButtonClose_Click(object sender, System.EventArgs e)
        {
            // Close raises FormClosing, so the unsaved-changes prompt also applies to this button.
            Close();
        }

        /// <summary>
        /// ユーザー情報ボタンのクリックイベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void ButtonUserInfo_Click(object sender, EventArgs e)
        {
            // The outer catch turns any exception, including one from a native call, into a
            // dialog, and the finally block restores the cursor.
            var tmp = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // 設定更新
                if (changed_)
                {
                    // Answering No skips saving and continues to the native query anyway.
                    var result = MessageBox.Show(
                            this,
                            Message.SaveUserSettings,
                            Message.SaveUserSettingsTitle,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // A rejected or failed save stops the test, with a second dialog saying it
                        // was cancelled.
                        if (!SaveSettings())
                        {
                            MessageBox.Show(
                                this,
                                Message.UserInformationTestStop,
                                Message.UserInformationTestTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                // ユーザー情報表示
                var geo = ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_CreateGeoObject(32);
                // The finally block deletes the geo object on every path after creation, including
                // the early return on failure.
                try
                {
                    // default() gives a zeroed structure that the native call fills through ref.
                    ACT.PelsaVelC.DCWSUserInformation userInfo = default(ACT.PelsaVelC.DCWSUserInformation);
                    // A false result is reported through ShowPelsaVelCErrorMessage, which reads
                    // the native error that was just set.
                    if (!ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_GetUserInformation(geo, ref userInfo))
                    {
                        ShowPelsaVelCErrorMessage(Message.UserInformationTestFail, Message.UserInformationTestTitle);
                        return;
                    }

                    // 距離計算サービス設定を取得
                    string userId, serviceUrl;
                    // The ID and URL shown come from the registry, not from the text boxes.
                    LoadUserIdAndUrl(out userId, out serviceUrl);

                    // The dialog is modal and is disposed when it closes.
                    using (var dlg = new UserInfoForm(userId, serviceUrl, userInfo))
                    {
                        dlg.ShowDialog();
                    }
                }
                finally
                {
                    // Runs after the modal dialog has closed, because deletion happens only when
                    // the try block ends.
                    ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_DeleteGeoObject(geo);
                }
            }
            catch
            {
                // The dialog gives no exception details, only a fixed message.
                MessageBox.Show(
                    this,
                    Message.UserInformationTestException,
                    Message.UserInformationTestTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = tmp;
            }
        }

        /// <summary>
        /// 住所検索テストボタンのクリックイベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void ButtonTest_Click(object sender, EventArgs e)
        {
            // The flow mirrors ButtonUserInfo_Click: optional save, native object creation, one
            // query, and cleanup in finally.
            var tmp = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // 設定更新
                if (changed_)
                {
                    // Answering No skips saving and the search runs anyway.
                    var result = MessageBox.Show(
                            this,
                            Message.SaveUserSettings,
                            Message.SaveUserSettingsTitle,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        if (!SaveSettings())
                        {
                            MessageBox.Show(
                                this,
                                Message.SearchTestStop,
                                Message.SearchTestTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                            return;
                        }
                    }
                }

                // The object is created before the try block. The finally block still runs when
                // creation returns IntPtr.Zero and the method returns early.
                var geo = ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_CreateGeoObject(32);
                try
                {
                    // A zero handle means creation failed, and the native error is shown instead
                    // of searching.
                    if (geo == IntPtr.Zero)
                    {
                        ShowPelsaVelCErrorMessage(Message.SearchTestFail, Message.SearchTestTitle);
                        return;
                    }

                    // The search uses a fixed sample address, so success depends only on the
                    // connection settings, not on user input.
                    var requestAddress = new StringBuilder("東京都千代田区丸の内１－１－１");
                    // These three builders are output buffers with capacity 256 that the native
                    // search fills. The two doubles receive the coordinates through ref.
                    var targetAccuracy = new StringBuilder(256);
                    var hitAddress = new StringBuilder(256);
                    var hitAccuracy = new StringBuilder(256);
                    double hitLng = 0.0;
                    double hitLat = 0.0;

                    // A result greater than zero counts as a hit. Zero or a negative value is
                    // reported through ShowPelsaVelCErrorMessage.
                    if (ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_SearchAddress(geo, 32, requestAddress, targetAccuracy, hitAddress, hitAccuracy, ref hitLng, ref hitLat) > 0)
                    {
                        // The dialog lists the query address, the matched address, and the
                        // returned longitude and latitude, each on its own line.
                        MessageBox.Show(
                            this,
                            Message.SearchTestSuccess + Environment.NewLine
                                + Environment.NewLine
                                + string.Format("検索住所 {0}" + Environment.NewLine, requestAddress)
                                + string.Format("解析住所 {0}" + Environment.NewLine, hitAddress)
                                + string.Format("結果経度 {0}" + Environment.NewLine, hitLng)
                                + string.Format("結果緯度 {0}", hitLat), // 最後は改行なし
                            Message.SearchTestTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    else
                    {
                        ShowPelsaVelCErrorMessage(Message.SearchTestFail, Message.SearchTestTitle);
                    }
                }
                finally
                {
                    // Pairs with the creation above, so the native object is released on success,
                    // failure and exception alike.
                    ACT.PelsaVelC.PelsaVelC.NativeMethods.ACT_GEOC_DeleteGeoObject(geo);
                }
            }
            catch
            {
                // Exceptions, including those from native calls, end here and the cursor is
                // restored in the finally block below.
                MessageBox.Show(
                    this,
                    Message.SearchTestException,
                    Message.SearchTestTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
            finally
            {
                Cursor.Current = tmp;
            }
        }

        /// <summary>
        /// プロキシ種類のラジオボタンチェック状態変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void RadioButtonNotUse_CheckedChanged(object sender, EventArgs e)
        {
            // All six proxy radio buttons share this handler. A switch raises it once for the
            // button that is unchecked and once for the one that is checked.
            UpdateUI();
            // Setting the flag here also marks the form changed during loading, which is why
            // MainForm_Load clears it afterwards.
            changed_ = true;
        }

        /// <summary>
        /// ユーザーID変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxUserID_TextChanged(object sender, EventArgs e)
        {
            // Each text and value handler below only marks the settings as changed. The flag is
            // checked on close and before each test.
            changed_ = true;
        }

        /// <summary>
        /// パスワード変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void MaskedTextBoxPassword_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// RESTサービスURL変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxUrl_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// 最大同時接続数変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void numericUpDownMaxConnection_ValueChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// スクリプトURL変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxProxyScriptUrl_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// プロキシサーバー名変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxProxyUrl_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// ポート番号変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxProxyPort_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// ユーザー名変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void TextBoxProxyUserID_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// パスワード変更イベントです。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void MaskedTextBoxProxyPassword_TextChanged(object sender, EventArgs e)
        {
            changed_ = true;
        }

        /// <summary>
        /// 使用するリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合 <see langword="true"/>、破棄しない場合 <see langword="false"/></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes managed components only when called from Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            // The base call disposes the form and its child controls.
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更してはなりません。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownMaxConnection = new System.Windows.Forms.NumericUpDown();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.labelUrl = new System.Windows.Forms.Label();
            this.maskedTextBoxPassword = new System.Windows.Forms.MaskedTextBox();
            this.textBoxUserID = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUserID = new System.Windows.Forms.Label();
            this.groupBoxProxy = new System.Windows.Forms.GroupBox();
            this.textBoxProxyScriptUrl = new System.Windows.Forms.TextBox();
            this.labelScriptUrl = new System.Windows.Forms.Label();
            this.radioButtonUseWpad = new System.Windows.Forms.RadioButton();
            this.radioButtonUseIE = new System.Windows.Forms.RadioButton();
            this.radioButtonUseDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonUseInput = new System.Windows.Forms.RadioButton();
            this.radioButtonUseScript = new System.Windows.Forms.RadioButton();
            this.radioButtonNotUse = new System.Windows.Forms.RadioButton();
            this.maskedTextBoxProxyPassword = new System.Windows.Forms.MaskedTextBox();
            this.textBoxProxyUserID = new System.Windows.Forms.TextBox();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.labelProxyUserID = new System.Windows.Forms.Label();
            this.textBoxProxyPort = new System.Windows.Forms.TextBox();
            this.labelProxyPort = new System.Windows.Forms.Label();
            this.textBoxProxyUrl = new System.Windows.Forms.TextBox();
            this.labelProxyUrl = new System.Windows.Forms.Label();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonTest = new System.Windows.Forms.Button();
            this.buttonUserInfo = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxConnection)).BeginInit();
            this.groupBoxProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDownMaxConnection);
            this.groupBox1.Controls.Add(this.textBoxUrl);
            this.groupBox1.Controls.Add(this.labelUrl);
            this.groupBox1.Controls.Add(this.maskedTextBoxPassword);
            this.groupBox1.Controls.Add(this.textBoxUserID);
            this.groupBox1.Controls.Add(this.labelPassword);
            this.groupBox1.Controls.Add(this.labelUserID);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(405, 120);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Nova距離計算サービスアカウント";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(157, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(165, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "（0の場合は、アカウントの最大値）";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "最大同時接続数";
            // 
            // numericUpDownMaxConnection
            // 
            this.numericUpDownMaxConnection.Location = new System.Drawing.Point(103, 94);
            this.numericUpDownMaxConnection.Name = "numericUpDownMaxConnection";
            this.numericUpDownMaxConnection.Size = new System.Drawing.Size(48, 19);
            this.numericUpDownMaxConnection.TabIndex = 5;
            this.numericUpDownMaxConnection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numericUpDownMaxConnection.ValueChanged += new System.EventHandler(this.numericUpDownMaxConnection_ValueChanged);
            // 
            // textBoxUrl
            // 
            this.textBoxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUrl.Location = new System.Drawing.Point(103, 68);
            this.textBoxUrl.MaxLength = 255;
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.Size = new System.Drawing.Size(296, 19);
            this.textBoxUrl.TabIndex = 4;
            this.textBoxUrl.Text = global::GCWSSet.MainForm.DefaultUrl;
            this.textBoxUrl.TextChanged += new System.EventHandler(this.TextBoxUrl_TextChanged);
            // 
            // labelUrl
            // 
            this.labelUrl.AutoSize = true;
            this.labelUrl.Location = new System.Drawing.Point(6, 71);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(93, 12);
            this.labelUrl.TabIndex = 3;
            this.labelUrl.Text = "RESTサービスURL";
            // 
            // maskedTextBoxPassword
            // 
            this.maskedTextBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedTextBoxPassword.Location = new System.Drawing.Point(103, 43);
            this.maskedTextBoxPassword.Name = "maskedTextBoxPassword";
            this.maskedTextBoxPassword.PasswordChar = '*';
            this.maskedTextBoxPassword.Size = new System.Drawing.Size(296, 19);
            this.maskedTextBoxPassword.TabIndex = 2;
            this.maskedTextBoxPassword.TextChanged += new System.EventHandler(this.MaskedTextBoxPassword_TextChanged);
            // 
            // textBoxUserID
            // 
            this.textBoxUserID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserID.Location = new System.Drawing.Point(103, 18);
            this.textBoxUserID.MaxLength = 63;
            this.textBoxUserID.Name = "textBoxUserID";
            this.textBoxUserID.Size = new System.Drawing.Size(296, 19);
            this.textBoxUserID.TabIndex = 1;
            this.textBoxUserID.TextChanged += new System.EventHandler(this.TextBoxUserID_TextChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(6, 46);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(52, 12);
            this.labelPassword.TabIndex = 0;
            this.labelPassword.Text = "パスワード";
            // 
            // labelUserID
            // 
            this.labelUserID.AutoSize = true;
            this.labelUserID.Location = new System.Drawing.Point(6, 21);
            this.labelUserID.Name = "labelUserID";
            this.labelUserID.Size = new System.Drawing.Size(56, 12);
            this.labelUserID.TabIndex = 0;
            this.labelUserID.Text = "ユーザーID";
            // 
            // groupBoxProxy
            // 
            this.groupBoxProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxProxy.Controls.Add(this.textBoxProxyScriptUrl);
            this.groupBoxProxy.Controls.Add(this.labelScriptUrl);
            this.groupBoxProxy.Controls.Add(this.radioButtonUseWpad);
            this.groupBoxProxy.Controls.Add(this.radioButtonUseIE);
            this.groupBoxProxy.Controls.Add(this.radioButtonUseDefault);
            this.groupBoxProxy.Controls.Add(this.radioButtonUseInput);
            this.groupBoxProxy.Controls.Add(this.radioButtonUseScript);
            this.groupBoxProxy.Controls.Add(this.radioButtonNotUse);
            this.groupBoxProxy.Controls.Add(this.maskedTextBoxProxyPassword);
            this.groupBoxProxy.Controls.Add(this.textBoxProxyUserID);
            this.groupBoxProxy.Controls.Add(this.labelProxyPassword);
            this.groupBoxProxy.Controls.Add(this.labelProxyUserID);
            this.groupBoxProxy.Controls.Add(this.textBoxProxyPort);
            this.groupBoxProxy.Controls.Add(this.labelProxyPort);
            this.groupBoxProxy.Controls.Add(this.textBoxProxyUrl);
            this.groupBoxProxy.Controls.Add(this.labelProxyUrl);
            this.groupBoxProxy.Location = new System.Drawing.Point(12, 140);
            this.groupBoxProxy.Name = "groupBoxProxy";
            this.groupBoxProxy.Size = new System.Drawing.Size(405, 281);
            this.groupBoxProxy.TabIndex = 1;
            this.groupBoxProxy.TabStop = false;
            this.groupBoxProxy.Text = "プロキシ設定";
            // 
            // textBoxProxyScriptUrl
            // 
            this.textBoxProxyScriptUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProxyScriptUrl.Location = new System.Drawing.Point(131, 128);
            this.textBoxProxyScriptUrl.MaxLength = 2047;
            this.textBoxProxyScriptUrl.Name = "textBoxProxyScriptUrl";
            this.textBoxProxyScriptUrl.Size = new System.Drawing.Size(268, 19);
            this.textBoxProxyScriptUrl.TabIndex = 6;
            this.textBoxProxyScriptUrl.TextChanged += new System.EventHandler(this.TextBoxProxyScriptUrl_TextChanged);
            // 
            // labelScriptUrl
            // 
            this.labelScriptUrl.AutoSize = true;
            this.labelScriptUrl.Location = new System.Drawing.Point(30, 131);
            this.labelScriptUrl.Name = "labelScriptUrl";
            this.labelScriptUrl.Size = new System.Drawing.Size(78, 12);
            this.labelScriptUrl.TabIndex = 5;
            this.labelScriptUrl.Text = "スクリプトのURL";
            // 
            // radioButtonUseWpad
            // 
            this.radioButtonUseWpad.AutoSize = true;
            this.radioButtonUseWpad.Location = new System.Drawing.Point(8, 84);
            this.radioButtonUseWpad.Name = "radioButtonUseWpad";
            this.radioButtonUseWpad.Size = new System.Drawing.Size(182, 16);
            this.radioButtonUseWpad.TabIndex = 3;
            this.radioButtonUseWpad.TabStop = true;
            this.radioButtonUseWpad.Text = "プロキシ設定を自動的に検出する";
            this.radioButtonUseWpad.UseVisualStyleBackColor = true;
            this.radioButtonUseWpad.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // radioButtonUseIE
            // 
            this.radioButtonUseIE.AutoSize = true;
            this.radioButtonUseIE.Location = new System.Drawing.Point(8, 62);
            this.radioButtonUseIE.Name = "radioButtonUseIE";
            this.radioButtonUseIE.Size = new System.Drawing.Size(379, 16);
            this.radioButtonUseIE.TabIndex = 2;
            this.radioButtonUseIE.TabStop = true;
            this.radioButtonUseIE.Text = "Windowsの設定(Microsoft Edge、Internet Explorer)のプロキシを使用する";
            this.radioButtonUseIE.UseVisualStyleBackColor = true;
            this.radioButtonUseIE.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // radioButtonUseDefault
            // 
            this.radioButtonUseDefault.AutoSize = true;
            this.radioButtonUseDefault.Location = new System.Drawing.Point(8, 40);
            this.radioButtonUseDefault.Name = "radioButtonUseDefault";
            this.radioButtonUseDefault.Size = new System.Drawing.Size(214, 16);
            this.radioButtonUseDefault.TabIndex = 1;
            this.radioButtonUseDefault.TabStop = true;
            this.radioButtonUseDefault.Text = "WinHTTPのデフォルトプロキシを使用する";
            this.radioButtonUseDefault.UseVisualStyleBackColor = true;
            this.radioButtonUseDefault.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // radioButtonUseInput
            // 
            this.radioButtonUseInput.AutoSize = true;
            this.radioButtonUseInput.Location = new System.Drawing.Point(8, 153);
            this.radioButtonUseInput.Name = "radioButtonUseInput";
            this.radioButtonUseInput.Size = new System.Drawing.Size(179, 16);
            this.radioButtonUseInput.TabIndex = 7;
            this.radioButtonUseInput.Text = "直接入力したプロキシを使用する";
            this.radioButtonUseInput.UseVisualStyleBackColor = true;
            this.radioButtonUseInput.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // radioButtonUseScript
            // 
            this.radioButtonUseScript.AutoSize = true;
            this.radioButtonUseScript.Location = new System.Drawing.Point(8, 106);
            this.radioButtonUseScript.Name = "radioButtonUseScript";
            this.radioButtonUseScript.Size = new System.Drawing.Size(164, 16);
            this.radioButtonUseScript.TabIndex = 4;
            this.radioButtonUseScript.Text = "自動構成スクリプトを使用する";
            this.radioButtonUseScript.UseVisualStyleBackColor = true;
            this.radioButtonUseScript.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // radioButtonNotUse
            // 
            this.radioButtonNotUse.AutoSize = true;
            this.radioButtonNotUse.Checked = true;
            this.radioButtonNotUse.Location = new System.Drawing.Point(8, 18);
            this.radioButtonNotUse.Name = "radioButtonNotUse";
            this.radioButtonNotUse.Size = new System.Drawing.Size(123, 16);
            this.radioButtonNotUse.TabIndex = 0;
            this.radioButtonNotUse.TabStop = true;
            this.radioButtonNotUse.Text = "プロキシを使用しない";
            this.radioButtonNotUse.UseVisualStyleBackColor = true;
            this.radioButtonNotUse.CheckedChanged += new System.EventHandler(this.RadioButtonNotUse_CheckedChanged);
            // 
            // maskedTextBoxProxyPassword
            // 
            this.maskedTextBoxProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedTextBoxProxyPassword.Location = new System.Drawing.Point(103, 250);
            this.maskedTextBoxProxyPassword.Name = "maskedTextBoxProxyPassword";
            this.maskedTextBoxProxyPassword.PasswordChar = '*';
            this.maskedTextBoxProxyPassword.Size = new System.Drawing.Size(296, 19);
            this.maskedTextBoxProxyPassword.TabIndex = 15;
            this.maskedTextBoxProxyPassword.TextChanged += new System.EventHandler(this.MaskedTextBoxProxyPassword_TextChanged);
            // 
            // textBoxProxyUserID
            // 
            this.textBoxProxyUserID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProxyUserID.Location = new System.Drawing.Point(103, 225);
            this.textBoxProxyUserID.MaxLength = 2047;
            this.textBoxProxyUserID.Name = "textBoxProxyUserID";
            this.textBoxProxyUserID.Size = new System.Drawing.Size(296, 19);
            this.textBoxProxyUserID.TabIndex = 13;
            this.textBoxProxyUserID.TextChanged += new System.EventHandler(this.TextBoxProxyUserID_TextChanged);
            // 
            // labelProxyPassword
            // 
            this.labelProxyPassword.AutoSize = true;
            this.labelProxyPassword.Location = new System.Drawing.Point(6, 253);
            this.labelProxyPassword.Name = "labelProxyPassword";
            this.labelProxyPassword.Size = new System.Drawing.Size(90, 12);
            this.labelProxyPassword.TabIndex = 14;
            this.labelProxyPassword.Text = "プロキシパスワード";
            // 
            // labelProxyUserID
            // 
            this.labelProxyUserID.AutoSize = true;
            this.labelProxyUserID.Location = new System.Drawing.Point(6, 228);
            this.labelProxyUserID.Name = "labelProxyUserID";
            this.labelProxyUserID.Size = new System.Drawing.Size(95, 12);
            this.labelProxyUserID.TabIndex = 12;
            this.labelProxyUserID.Text = "プロキシユーザー名";
            // 
            // textBoxProxyPort
            // 
            this.textBoxProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProxyPort.Location = new System.Drawing.Point(131, 200);
            this.textBoxProxyPort.MaxLength = 5;
            this.textBoxProxyPort.Name = "textBoxProxyPort";
            this.textBoxProxyPort.Size = new System.Drawing.Size(83, 19);
            this.textBoxProxyPort.TabIndex = 11;
            this.textBoxProxyPort.TextChanged += new System.EventHandler(this.TextBoxProxyPort_TextChanged);
            // 
            // labelProxyPort
            // 
            this.labelProxyPort.AutoSize = true;
            this.labelProxyPort.Location = new System.Drawing.Point(30, 203);
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Size = new System.Drawing.Size(57, 12);
            this.labelProxyPort.TabIndex = 10;
            this.labelProxyPort.Text = "ポート番号";
            // 
            // textBoxProxyUrl
            // 
            this.textBoxProxyUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxProxyUrl.Location = new System.Drawing.Point(131, 175);
            this.textBoxProxyUrl.MaxLength = 2047;
            this.textBoxProxyUrl.Name = "textBoxProxyUrl";
            this.textBoxProxyUrl.Size = new System.Drawing.Size(268, 19);
            this.textBoxProxyUrl.TabIndex = 9;
            this.textBoxProxyUrl.TextChanged += new System.EventHandler(this.TextBoxProxyUrl_TextChanged);
            // 
            // labelProxyUrl
            // 
            this.labelProxyUrl.AutoSize = true;
            this.labelProxyUrl.Location = new System.Drawing.Point(30, 178);
            this.labelProxyUrl.Name = "labelProxyUrl";
            this.labelProxyUrl.Size = new System.Drawing.Size(95, 12);
            this.labelProxyUrl.TabIndex = 8;
            this.labelProxyUrl.Text = "プロキシサーバー名";
            // 
            // buttonWrite
            // 
            this.buttonWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonWrite.Location = new System.Drawing.Point(12, 430);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(90, 23);
            this.buttonWrite.TabIndex = 2;
            this.buttonWrite.Text = "保存";
            this.buttonWrite.UseVisualStyleBackColor = true;
            this.buttonWrite.Click += new System.EventHandler(this.ButtonWrite_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(327, 430);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 23);
            this.buttonClose.TabIndex = 5;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // buttonTest
            // 
            this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonTest.Location = new System.Drawing.Point(204, 430);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(90, 23);
            this.buttonTest.TabIndex = 4;
            this.buttonTest.Text = "住所検索テスト";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.ButtonTest_Click);
            // 
            // buttonUserInfo
            // 
            this.buttonUserInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUserInfo.Location = new System.Drawing.Point(108, 430);
            this.buttonUserInfo.Name = "buttonUserInfo";
            this.buttonUserInfo.Size = new System.Drawing.Size(90, 23);
            this.buttonUserInfo.TabIndex = 3;
            this.buttonUserInfo.Text = "ユーザー情報";
            this.buttonUserInfo.UseVisualStyleBackColor = true;
            this.buttonUserInfo.Click += new System.EventHandler(this.ButtonUserInfo_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(429, 465);
            this.Controls.Add(this.buttonUserInfo);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.groupBoxProxy);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Nova距離計算サービス接続設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxConnection)).EndInit();
            this.groupBoxProxy.ResumeLayout(false);
            this.groupBoxProxy.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// ユーザー設定を表すクラスです。
        /// </summary>
        private class UserSettings
        {
            /// <summary>
            /// ユーザーIDを取得または設定します。
            /// </summary>
            public string UserID { get; set; }

            /// <summary>
            /// パスワードを取得または設定します。
            /// </summary>
            public string Password { get; set; }

            /// <summary>
            /// URLを取得または設定します。
            /// </summary>
            public string Url { get; set; }

            /// <summary>
            /// 最大同時接続数を取得または設定します。
            /// </summary>
            public int MaxConnection { get; set; }

            /// <summary>
            /// プロキシの種類を取得または設定します。
            /// </summary>
            public int ProxyType { get; set; }

            /// <summary>
            /// プロキシスクリプト URL を取得または設定します。
            /// </summary>
            public string ProxyScriptUrl { get; set; }

            /// <summary>
            /// プロキシ名を取得または設定します。
            /// </summary>
            public string ProxyName { get; set; }

            /// <summary>
            /// プロキシポートを取得または設定します。
            /// </summary>
            public string ProxyPort { get; set; }

            /// <summary>
            /// プロキシユーザー ID を取得または設定します。
            /// </summary>
            public string ProxyUserID { get; set; }

            /// <summary>
            /// プロキシパスワードを取得または設定します。
            /// </summary>
            public string ProxyPassword { get; set; }
        }

        /// <summary>
        /// メッセージを管理するクラスです。
        /// </summary>
        private static class Message
        {
            /// <summary>
            /// Titles and bodies pair up by prefix. Bodies containing "\r\n" are shown as several
            /// lines in the message box.
            /// </summary>
            public const string ReadRegErrorTitle = "設定読み込み";
            public const string ReadRegError = "設定の読み込みに失敗しました。";

            public const string WriteRegTitle = "設定保存";
            public const string WriteReg = "設定の保存に成功しました。";

            public const string WriteRegErrorTitle = "設定保存";
            public const string WriteRegError = "設定の書き込みに失敗しました。";

            public const string NotOpenPelsaVelRegKeyTitle = "エラー";
            /// <summary>
            /// Shown by both LoadUserSettings and SaveUserSettings when CreateSubKey returns null.
            /// </summary>
            public const string NotOpenPelsaVelRegKey = "レジストリキーを開くことができなかったため、" + "\r\n" +
                                                      "設定の読み込みと保存ができません。";

            public const string ConnectionErrorTitle = "通信エラー";
            public const string ConnectionError = "Nova距離計算サービスサーバーとの通信に失敗しました。" + "\r\n" +
                                                  "Nova距離計算サービスサーバーURLやプロキシ設定が正しく入力されていない可能性があります。";

            public const string GetUserInformationErrorTitle = "認証エラー";
            public const string GetUserInformationError = "ユーザー情報を取得できませんでした。" + "\r\n" +
                                                          "ユーザーIDやパスワードが正しく入力されていないか、" + "\r\n" +
                                                          "会員期限が切れている可能性があります。";

            public const string ProxyErrorTitle = "通信エラー";
            public const string ProxyError = "プロキシ認証に失敗しました。" + "\r\n" +
                                             "プロキシ設定が正しく入力されていない可能性があります。";

            public const string UserInformationTestTitle = "ユーザー情報";
            public const string UserInformationTestFail = "ユーザー情報を取得できませんでした。";
            public const string UserInformationTestStop = "ユーザー情報取得を中止します。";
            public const string UserInformationTestException = "ユーザー情報の取得中にエラーが発生しました。";

            public const string SearchTestTitle = "住所検索テスト";
            public const string SearchTestSuccess = "住所検索テストに成功しました。";
            public const string SearchTestFail = "住所検索テストに失敗しました。";
            public const string SearchTestStop = "住所検索テストを中止します。";
            public const string SearchTestException = "住所検索テスト中にエラーが発生しました。";

            public const string InputValidationErrorTitle = "入力エラー";
            public const string ServiceUserIDOverMax = "Nova距離計算サービスのユーザーIDが長すぎます。";
            public const string ServicePasswordOverMax = "Nova距離計算サービスのパスワードが長すぎます。";
            public const string ServiceUrlOverMax = "Nova距離計算サービスのRESTサービスURLが長すぎます。";
            public const string ProxyScriptUrlOverMax = "自動プロキシ設定スプリプトのURLが長すぎます。";
            public const string ProxyNameOverMax = "プロキシサーバー名が長すぎます。";
            public const string ProxyPortOverMax = "プロキシのポート番号が長すぎます。";
            public const string ProxyUserIDOverMax = "プロキシのユーザーIDが長すぎます。";
            public const string ProxyPasswordOverMax = "プロキシのパスワードが長すぎます。";
            public const string ProxyPortInvalid = "プロキシのポート番号には 0 から 65535 までの数値を入力してください。";

            public const string SaveUserSettingsTitle = "設定保存";
            public const string SaveUserSettings = "設定が変更されています。" + "\r\n" +
                                                           "設定を保存しますか？";
        }

        /// <summary>
        /// プロキシの種類を列挙する列挙型です。
        /// </summary>
        private enum ProxyType
        {
            /// <summary>
            /// These numbers are written to the registry as DWORDs, so each option must keep its
            /// value for stored settings to load back into the same radio button.
            /// </summary>
            NoUse = 0,  // プロキシを使用しない
            WinHttpDefault = 1, // WinHTTPのデフォルトプロキシを使用する
            IE = 2,  // Windowsの設定(Microsoft Edge、Internet Explorer)のプロキシを使用する
            Auto = 3,    // プロキシ設定を自動的に検出する
            Script = 4,  // 自動構成スクリプトを使用する
            UserInput = 5   // 直接入力したプロキシを使用する
        }

        /// <summary>
        /// レジストリのエントリを管理するクラスです。
        /// </summary>
        private static class RegConstants
        {
            /// <summary>
            /// The key lives under HKEY_LOCAL_MACHINE. It is opened with CreateSubKey for loading
            /// and saving, and with OpenSubKey (read-only) in LoadUserIdAndUrl.
            /// </summary>
            public const string PelsaVelCKey = @"SOFTWARE\SyvoMex,Inc.\PelsaVelC";

            public const string ServiceUserID = "ServiceUserID";
            public const string ServicePassword = "ServicePassword";
            public const string ServiceUrl = "ServiceUrl";
            /// <summary>
            /// The registry value name differs from the constant's name. Code reading this setting
            /// must use the constant, not the identifier.
            /// </summary>
            public const string ServiceMaxConnection = "MaxConnection";

            public const string ProxyType = "ProxyType";
            public const string ProxyScriptUrl = "ProxyScriptUrl";
            public const string ProxyName = "ProxyName";
            public const string ProxyPort = "ProxyPort";
            public const string ProxyUserID = "ProxyUserID";
            public const string ProxyPassword = "ProxyPassword";
        }

        /// <summary>
        /// ユーザー情報に対する SJIS エンコードした際の最大バイト数を列挙する列挙型です。
        /// </summary>
        private enum UserSettingsMaxByte
        {
            /// <summary>
            /// The limits are Shift_JIS byte counts checked by IsLessOrEqualMaxByte. The text
            /// boxes' MaxLength counts characters, so full-width text can still exceed these
            /// limits.
            /// </summary>
            ServiceUserID = 63,
            ServicePassword = 63,
            ServiceUrl = 255,
            ProxyScriptUrl = 2047,
            ProxyName = 2047,
            ProxyPort = 2047,
            ProxyUserID = 2047,
            ProxyPassword = 2047
        }
    }
}
