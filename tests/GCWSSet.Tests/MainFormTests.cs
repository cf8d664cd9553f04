/*
 * Drives MainForm through its controls against a registry with no saved settings and checks four
 * things. It checks the defaults on first start, the values written to the registry and read back,
 * which proxy fields each proxy mode enables, and the save prompts on close. Expected dialogs are
 * compared as "title|text" strings recorded by Click, so message wording and separators are part
 * of each assertion.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace GCWSSet.Tests
{
    /// <summary>
    /// 設定の読み込み、プロキシ種類の切り替え、保存、終了のテストです。
    /// </summary>
    public class MainFormTests : MainFormTestBase
    {
        /// <summary>
        /// Kept verbatim with \r\n, because Click records message text as shown.
        /// </summary>
        private const string SaveQuestion = "設定保存|設定が変更されています。\r\n設定を保存しますか？";
        private const string Saved = "設定保存|設定の保存に成功しました。";

        /// <summary>
        /// Every call sets three connections, direct-input proxy mode and the same proxy host and
        /// user, so only the user ID, password and port differ between tests.
        /// </summary>
        private static void Enter(Form form, string userId, string password, string port)
        {
            Find<TextBox>(form, "textBoxUserID").Text = userId;
            Find<MaskedTextBox>(form, "maskedTextBoxPassword").Text = password;
            Find<NumericUpDown>(form, "numericUpDownMaxConnection").Value = 3;
            Find<RadioButton>(form, "radioButtonUseInput").Checked = true;
            Find<TextBox>(form, "textBoxProxyUrl").Text = "proxy.localhost";
            Find<TextBox>(form, "textBoxProxyPort").Text = port;
            Find<TextBox>(form, "textBoxProxyUserID").Text = "proxyuser";
            Find<MaskedTextBox>(form, "maskedTextBoxProxyPassword").Text = "プロキシ秘密";
        }

        /// <summary>
        /// With no saved key the form shows an empty user ID, the default URL, zero connections and
        /// no proxy; closing without edits opens no dialog.
        /// </summary>
        [Fact]
        public void Start_WithoutSettings_ShowsDefaults()
        {
            var form = Open();

            Assert.Equal("", Find<TextBox>(form, "textBoxUserID").Text);
            Assert.Equal(DefaultUrl, Find<TextBox>(form, "textBoxUrl").Text);
            Assert.Equal(0, Find<NumericUpDown>(form, "numericUpDownMaxConnection").Value);
            Assert.True(Find<RadioButton>(form, "radioButtonNotUse").Checked);
            Assert.Empty(Click(form, "buttonClose"));
        }

        [Fact]
        public void Save_WritesRegistry_AndStartShowsItAgain()
        {
            var form = Open();
            Enter(form, "user001", "秘密のパスワード", "8080");

            // A valid save shows only the success message.
            Assert.Equal(new[] { Saved }, Click(form, "buttonWrite"));

            using (var key = Key())
            {
                Assert.Equal("user001", key.GetValue("ServiceUserID"));
                // Both passwords are stored differently from what was typed, yet the reopened form
                // below shows them as typed, so the stored form must read back to the same text.
                Assert.NotEqual("秘密のパスワード", key.GetValue("ServicePassword"));
                Assert.NotEqual("プロキシ秘密", key.GetValue("ProxyPassword"));
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("MaxConnection"));
                Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("ProxyType"));
                // Direct-input proxy mode is stored as DWORD 5.
                Assert.Equal(5, key.GetValue("ProxyType"));
            }
            // Closing right after a save asks nothing, since the shown values match the registry.
            Assert.Empty(Click(form, "buttonClose"));

            var again = Open();
            Assert.Equal("user001", Find<TextBox>(again, "textBoxUserID").Text);
            Assert.Equal("秘密のパスワード", Find<MaskedTextBox>(again, "maskedTextBoxPassword").Text);
            Assert.Equal(3, Find<NumericUpDown>(again, "numericUpDownMaxConnection").Value);
            Assert.True(Find<RadioButton>(again, "radioButtonUseInput").Checked);
            Assert.Equal("8080", Find<TextBox>(again, "textBoxProxyPort").Text);
            Assert.Equal("プロキシ秘密", Find<MaskedTextBox>(again, "maskedTextBoxProxyPassword").Text);
        }

        /// <summary>
        /// A stored URL in the old form is replaced by the default URL on load, even in upper case.
        /// Because the shown value then differs from the registry, closing asks to save, and
        /// answering No still closes the form.
        /// </summary>
        [Fact]
        public void Start_LegacyUrl_ShowsDefaultUrlAndAsksToSaveOnClose()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(KeyName))
            {
                key.SetValue("ServiceUrl", "HTTPS://DISTCALC.EXAMPLE/DCADMIN/ADMIN.ASMX");
            }
            var form = Open();

            Assert.Equal(DefaultUrl, Find<TextBox>(form, "textBoxUrl").Text);
            Assert.Equal(new[] { SaveQuestion }, Click(form, "buttonClose", DialogResult.No));
            Assert.False(form.Visible);
        }

        [Fact]
        public void ProxyMode_EnablesOnlyTheFieldsOfThatMode()
        {
            var form = Open();
            var modes = new[] { "radioButtonNotUse", "radioButtonUseDefault", "radioButtonUseIE", "radioButtonUseWpad", "radioButtonUseScript", "radioButtonUseInput" };

            foreach (var mode in modes)
            {
                // Radio buttons in one group uncheck each other, so checking each mode in turn
                // tests every mode alone.
                Find<RadioButton>(form, mode).Checked = true;

                // The script URL is enabled only in script mode, host and port only in direct
                // input, and the proxy user and password in every mode except no proxy.
                Assert.Equal(mode == "radioButtonUseScript", Find<TextBox>(form, "textBoxProxyScriptUrl").Enabled);
                Assert.Equal(mode == "radioButtonUseScript", Find<Label>(form, "labelScriptUrl").Enabled);
                Assert.Equal(mode == "radioButtonUseInput", Find<TextBox>(form, "textBoxProxyUrl").Enabled);
                Assert.Equal(mode == "radioButtonUseInput", Find<TextBox>(form, "textBoxProxyPort").Enabled);
                Assert.Equal(mode == "radioButtonUseInput", Find<Label>(form, "labelProxyPort").Enabled);
                Assert.Equal(mode != "radioButtonNotUse", Find<TextBox>(form, "textBoxProxyUserID").Enabled);
                Assert.Equal(mode != "radioButtonNotUse", Find<MaskedTextBox>(form, "maskedTextBoxProxyPassword").Enabled);
            }
        }

        [Theory]
        [InlineData("70000")]
        [InlineData("80a")]
        public void Save_InvalidInput_ShowsEveryMessageAndWritesNothing(string port)
        {
            var form = Open();
            // Thirty-two characters make the user ID too long, and 70000 (over 65535) or "80a"
            // (not a number) makes the port invalid, so both errors appear in one message box.
            Enter(form, new string('字', 32), "pw", port);

            Assert.Equal(
                new[] { "入力エラー|Nova距離計算サービスのユーザーIDが長すぎます。\nプロキシのポート番号には 0 から 65535 までの数値を入力してください。" },
                Click(form, "buttonWrite").Select(text => text.Replace("\r\n", "\n")));
            using (var key = Key())
            {
                // A failed check writes nothing, so the user ID stays unset.
                Assert.Null(key.GetValue("ServiceUserID"));
            }
        }

        /// <summary>
        /// The three steps share one registry in sequence: the second step relies on the value
        /// saved by the first.
        /// </summary>
        [Fact]
        public void Close_WithEdits_AsksToSave()
        {
            // はい: 保存して閉じます。
            var form = Open();
            Find<TextBox>(form, "textBoxUserID").Text = "user001";
            // Yes saves, so the question is followed by the success message and the form hides.
            Assert.Equal(new[] { SaveQuestion, Saved }, Click(form, "buttonClose", DialogResult.Yes));
            Assert.False(form.Visible);
            using (var key = Key())
            {
                Assert.Equal("user001", key.GetValue("ServiceUserID"));
            }

            // いいえ: 保存せずに閉じます。
            form = Open();
            Find<TextBox>(form, "textBoxUserID").Text = "user002";
            Assert.Equal(new[] { SaveQuestion }, Click(form, "buttonClose", DialogResult.No));
            Assert.False(form.Visible);
            using (var key = Key())
            {
                // After No, the value from the first step is still stored.
                Assert.Equal("user001", key.GetValue("ServiceUserID"));
            }

            // 保存に失敗したら閉じません。
            form = Open();
            // Changing only the port is enough to count as an edit and trigger the question.
            Find<TextBox>(form, "textBoxProxyPort").Text = "80a";
            var shown = Click(form, "buttonClose", DialogResult.Yes);
            Assert.Equal(SaveQuestion, shown[0]);
            // The second dialog, an input error, gets the default OK. The form stays visible
            // because a failed save cancels the close.
            Assert.StartsWith("入力エラー|", shown[1]);
            Assert.True(form.Visible);
        }
    }
}
