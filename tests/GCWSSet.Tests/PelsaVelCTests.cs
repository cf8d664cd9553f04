/*
 * Checks the account-information and address-search buttons against the service calls they make,
 * reading results only from recorded dialogs. Enter fills in settings without saving, and Save
 * also presses the write button. Unsaved edits lead to a save question first. The failure cases
 * check which message each kind of error produces.
 */
using System.Windows.Forms;
using Xunit;

namespace GCWSSet.Tests
{
    /// <summary>
    /// stubs/ のスタンドインを通した、ユーザー情報と住所検索テストのテストです。
    /// </summary>
    public class PelsaVelCTests : MainFormTestBase
    {
        /// <summary>
        /// フォームに設定を入力します。
        /// </summary>
        private MainForm Enter(string userId, string url, bool proxyWithoutServer = false)
        {
            var form = Open();
            Find<TextBox>(form, "textBoxUserID").Text = userId;
            Find<MaskedTextBox>(form, "maskedTextBoxPassword").Text = "password";
            Find<TextBox>(form, "textBoxUrl").Text = url;
            // With proxyWithoutServer the direct-input mode is checked but no proxy host is filled
            // in; false leaves the default no-proxy mode.
            Find<RadioButton>(form, "radioButtonUseInput").Checked = proxyWithoutServer;
            return form;
        }

        /// <summary>
        /// フォームに設定を入力して保存します。
        /// </summary>
        private MainForm Save(string userId, string url, bool proxyWithoutServer = false)
        {
            var form = Enter(userId, url, proxyWithoutServer);
            // The recorded dialogs are discarded; with no answers the success message gets OK.
            Click(form, "buttonWrite");
            return form;
        }

        [Fact]
        public void UserInfo_SavesEditsAndShowsTheAccount()
        {
            var form = Enter("user002", DefaultUrl);

            // Yes answers the save question, the success message gets OK, and the third dialog is
            // the user info list.
            var shown = Click(form, "buttonUserInfo", DialogResult.Yes);

            Assert.Equal(3, shown.Count);
            Assert.StartsWith("ユーザー情報|", shown[2]);
            // The first rows come from the form's own user ID and URL, not from the service reply,
            // in the order UserInfoForm adds them.
            Assert.Contains("ユーザーID=user002\nRESTサービスURL=" + DefaultUrl, shown[2]);
            Assert.Contains("会員種別=法人会員\n有効期限=2028/12/31\n利用中サービスコード=DC02\n同時アクセス数=16", shown[2]);
            Assert.Contains("ジオコーディングの利用済み件数 / 契約上最大件数=45678 / 500000", shown[2]);
            Assert.Contains("利用可能最大探索数=5000", shown[2]);
        }

        [Fact]
        public void SearchTest_ShowsParsedAddressAndCoordinates()
        {
            var form = Save("user001", DefaultUrl);

            var shown = Click(form, "buttonTest");

            // A single success dialog lists the searched address, the parsed address, then
            // longitude and latitude.
            Assert.Equal(
                new[] { "住所検索テスト|住所検索テストに成功しました。\n\n検索住所 東京都千代田区丸の内１－１－１\n解析住所 東京都千代田区丸の内\n結果経度 139.764936\n結果緯度 35.681236" },
                shown);
        }

        [Fact]
        public void Failures_ShowTheirMessages()
        {
            // 未登録のユーザー: 基本メッセージとライブラリのメッセージです。
            var form = Save("nobody", DefaultUrl);
            Assert.Equal(
                new[] { "ユーザー情報|ユーザー情報を取得できませんでした。\n\nユーザーIDまたはパスワードが正しくありません。" },
                Click(form, "buttonUserInfo"));

            // 保存していない変更を「いいえ」とした場合は、レジストリの設定が使われます。
            Find<TextBox>(form, "textBoxUserID").Text = "user001";
            // No skips saving, so the search runs with the stored user "nobody" and fails, even
            // though the form shows user001.
            var shown = Click(form, "buttonTest", DialogResult.No);
            Assert.Equal(2, shown.Count);
            Assert.Equal("住所検索テスト|住所検索テストに失敗しました。\n\nユーザーIDまたはパスワードが正しくありません。", shown[1]);

            // URL が空: 通信エラーです。
            form = Save("user001", "");
            Assert.Equal(
                new[] { "住所検索テスト|Nova距離計算サービスサーバーとの通信に失敗しました。\r\nNova距離計算サービスサーバーURLやプロキシ設定が正しく入力されていない可能性があります。" },
                Click(form, "buttonTest"));

            // 直接入力のプロキシでサーバー名が空: プロキシエラーです。
            form = Save("user001", DefaultUrl, true);
            Assert.Equal(
                new[] { "ユーザー情報|プロキシ認証に失敗しました。\r\nプロキシ設定が正しく入力されていない可能性があります。" },
                Click(form, "buttonUserInfo"));
        }
    }
}
