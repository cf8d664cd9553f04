/*
 * Gives each test a registry with no saved settings and drives MainForm through its named
 * controls. The constructor deletes the settings key. Open shows a form and tracks it, Find looks
 * up controls by their designer name, and Click presses a button while answering and recording
 * every modal dialog it opens. Dispose disposes the tracked forms. xUnit builds a new instance for
 * each test, so every test starts from the deleted key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GCWSSet.Tests
{
    /// <summary>
    /// MainForm をコントロール経由で操作するテストの基底クラスです。
    /// 各テストは設定のないレジストリから始まります。
    /// </summary>
    public abstract class MainFormTestBase : IDisposable
    {
        protected const string KeyName = @"SOFTWARE\SyvoMex,Inc.\PelsaVelC";
        protected const string DefaultUrl = "https://distcalc.example/rest/distcalc/v1/";

        private readonly List<Form> forms_ = new List<Form>();

        protected MainFormTestBase()
        {
            // Passing false means a missing key raises no exception, so a run on a clean machine
            // works.
            Registry.LocalMachine.DeleteSubKeyTree(KeyName, false);
        }

        /// <summary>
        /// メインフォームを表示します。Load イベントで設定が読み込まれます。
        /// </summary>
        protected MainForm Open()
        {
            // Show is non-modal, so Open returns at once, after Load has read the settings.
            var form = new MainForm();
            forms_.Add(form);
            form.Show();
            return form;
        }

        /// <summary>
        /// デザイナの名前でコントロールを取得します。
        /// </summary>
        protected static T Find<T>(Form form, string name) where T : Control
        {
            // The search goes into nested containers, and Single throws when the name matches no
            // control or more than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// ボタンを押し、開いたダイアログに応答して、その「タイトル|本文」を返します。
        /// メッセージボックスには answers を順に、尽きたら OK を返します。
        /// ユーザー情報フォームは本文を「項目=内容」の行で記録して閉じます。
        /// </summary>
        protected static List<string> Click(Form form, string buttonName, params DialogResult[] answers)
        {
            var shown = new List<string>();
            var handled = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                // A Windows Forms timer ticks on the UI thread. PerformClick blocks while a modal
                // dialog runs its own message loop, and that loop dispatches these ticks, so
                // dialogs are answered while the click is still running.
                timer.Tick += (sender, e) =>
                {
                    // HashSet.Add is false for a dialog already seen, so a dialog still open on
                    // later ticks is recorded once; ToList takes a snapshot because closing
                    // dialogs changes OpenForms.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && handled.Add(f)).ToList())
                    {
                        var list = dialog.Controls.Find("listViewUserInfo", true).OfType<ListView>().SingleOrDefault();
                        if (list != null)
                        {
                            shown.Add(dialog.Text + "|" + string.Join("\n", list.Items.Cast<ListViewItem>()
                                .Select(item => item.Text + "=" + item.SubItems[1].Text)));
                            dialog.Close();
                            continue;
                        }
                        // The message text is read by reflection from the message box form's
                        // non-public msgbox_text field.
                        var text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        shown.Add(dialog.Text + "|" + text.GetValue(dialog));
                        // The answer index counts every dialog recorded so far: with answers
                        // {Yes}, the first dialog gets Yes and the second gets OK. Setting
                        // DialogResult on a modal form closes it.
                        dialog.DialogResult = shown.Count <= answers.Length ? answers[shown.Count - 1] : DialogResult.OK;
                    }
                };
                timer.Start();
                Find<Button>(form, buttonName).PerformClick();
            }
            // Empty when the click opened no modal dialog.
            return shown;
        }

        /// <summary>
        /// 保存済みの設定キーを開きます。
        /// </summary>
        protected static RegistryKey Key()
        {
            return Registry.LocalMachine.OpenSubKey(KeyName);
        }

        public void Dispose()
        {
            forms_.ForEach(form => form.Dispose());
        }
    }
}
