/*
 * Shows account details as a two-column read-only list in a fixed-size dialog. The constructor
 * adds one row per value in a fixed order, and AddItem turns each value into text. The close
 * button is both the accept and cancel button and returns Cancel, so the button, Enter and Esc all
 * close the dialog the same way.
 */
using System;
using System.Windows.Forms;

namespace GCWSSet
{
    /// <summary>
    /// ユーザー情報フォームクラスです。
    /// </summary>
    public class UserInfoForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Tests find the dialog by this control name and read column 1 of each row, so renaming it
        /// or reordering its columns changes what they record.
        /// </summary>
        private System.Windows.Forms.ListView listViewUserInfo;
        private System.Windows.Forms.ColumnHeader columnHeaderItem;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
        private System.Windows.Forms.Button buttonClose;

        /// <summary>
        /// UserInfoFormクラスのコンストラクタです。
        /// </summary>
        /// <param name="userId">ユーザーID。</param>
        /// <param name="serviceUrl">RESTサービスURL。</param>
        /// <param name="userInfo">ユーザー情報。</param>
        public UserInfoForm(string userId, string serviceUrl, ACT.PelsaVelC.DCWSUserInformation userInfo)
        {
            //
            // Windows フォーム デザイナ サポートに必要な処理
            //
            InitializeComponent();

            // The order of rows is fixed here, and tests compare adjacent rows joined by newlines,
            // so inserting or moving a row changes what they expect.
            AddItem("ユーザーID", userId);
            AddItem("RESTサービスURL", serviceUrl);
            AddItem("会員種別", userInfo.szMemberKind);
            AddItem("有効期限", userInfo.szExpiryDate);
            AddItem("利用中サービスコード", userInfo.szServiceCode);
            AddItem("同時アクセス数", userInfo.nMaxConnection);
            // Two counts share one row as "used / max": 45678 and 500000 give "45678 / 500000".
            AddItem("経路計算の利用済み回数 / 契約上最大回数", string.Format("{0} / {1}", userInfo.nCalcCount, userInfo.nMaxCalcCount));
            AddItem("ジオコーディングの利用済み件数 / 契約上最大件数", string.Format("{0} / {1}", userInfo.nGeoCount, userInfo.nMaxGeoCount));
            AddItem("経路計算の最小実行間隔(ms)", userInfo.nCalcInterval);
            AddItem("経路計算で指定できる経由地の数", userInfo.nCalcRouteMaxLocs);
            AddItem("最適経路計算で指定できる訪問地点数", userInfo.nCalcOptRouteMaxLocs);
            AddItem("分析最大時間(sec)", userInfo.nCalcAreaMaxTime);
            AddItem("分析最大距離(m)", userInfo.nCalcAreaMaxDist);
            AddItem("分析最大地点数", userInfo.nCalcAreaMaxLocs);
            AddItem("ジオコーディング対象の最大住所階層", userInfo.nGeoMaxAddressLevel);
            AddItem("Geo系API実行間隔", userInfo.nGeoInterval);
            AddItem("enum系API実行間隔", userInfo.nGeoEnumInterval);
            AddItem("利用可能最大探索数", userInfo.nGeoMaxLocs);
        }

        /// <summary>
        /// 一覧に項目を追加します。
        /// </summary>
        /// <param name="name">項目名。</param>
        /// <param name="value">内容。</param>
        private void AddItem(string name, object value)
        {
            // Convert.ToString on a null value gives an empty string, so a missing field shows a
            // blank cell instead of throwing.
            listViewUserInfo.Items.Add(new ListViewItem(new[] { name, Convert.ToString(value) }));
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更してはなりません。
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewUserInfo = new System.Windows.Forms.ListView();
            this.columnHeaderItem = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewUserInfo
            // 
            this.listViewUserInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewUserInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderItem,
            this.columnHeaderValue});
            this.listViewUserInfo.FullRowSelect = true;
            this.listViewUserInfo.GridLines = true;
            this.listViewUserInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewUserInfo.Location = new System.Drawing.Point(12, 12);
            this.listViewUserInfo.MultiSelect = false;
            this.listViewUserInfo.Name = "listViewUserInfo";
            this.listViewUserInfo.Size = new System.Drawing.Size(600, 380);
            this.listViewUserInfo.TabIndex = 0;
            this.listViewUserInfo.UseCompatibleStateImageBehavior = false;
            this.listViewUserInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderItem
            // 
            this.columnHeaderItem.Text = "項目";
            this.columnHeaderItem.Width = 270;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "内容";
            this.columnHeaderValue.Width = 310;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(522, 400);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // UserInfoForm
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(624, 435);
            this.Controls.Add(this.listViewUserInfo);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserInfoForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ユーザー情報";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
