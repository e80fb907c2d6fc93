/*
 * Keeps short notes in a local SQLite file and lets the user list, add, edit and delete them in a
 * WPF window. Every database call goes through one shared connection: each write opens it, runs
 * one command, closes it in finally, and then calls RefreshData to reload the whole Note table
 * into the list box. The window switches between a browse view and an edit view by changing
 * visibility and resizing the text box. In the edit view, the Save handler inserts a new row and
 * the Update handler rewrites the row whose ID is selected in the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SQLite;

namespace DNote_1_1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Stays closed between calls; Fill in RefreshData opens and closes it itself when it finds
        /// it closed.
        /// </summary>
        SQLiteConnection con = new SQLiteConnection("Data Source=note.sqlite;Version=3"); 

        public MainWindow()
        {
            InitializeComponent();
            // Loading at startup needs the Note table to already exist in the file, or Fill throws
            // here.
            RefreshData();
        }

        /// <summary>
        /// 从数据库获取数据并绑定到ListBox
        /// </summary>
        private void RefreshData()
        {
            // Each call builds a fresh table from a full SELECT, so the list shows the results of
            // a write straight after it.
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = new SQLiteDataAdapter("SELECT * FROM Note",con);
            da.Fill(dt);
            ContentListbox.ItemsSource = dt.DefaultView;
            ContentListbox.DisplayMemberPath = "Content"; 
            // SelectedValue then returns the selected row's ID, which the update and delete
            // commands bind as their key.
            ContentListbox.SelectedValuePath = "ID";
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 最小化窗体
        /// </summary>
        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 切换隐藏/显示关于界面
        /// </summary>
        private void About_Click(object sender, RoutedEventArgs e)
        {
 
            // Collapsed rather than Hidden, so the About text takes no layout space while it is
            // off.
            if (About_text.Visibility == Visibility.Visible)
            {
                 About_text.Visibility = Visibility.Collapsed;
            }
            else
            {
                 About_text.Visibility = Visibility.Visible;
             }

        }
        /// <summary>
        /// 拖动窗口
        /// </summary>
        private void Titlebar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held down, which is why it runs from
            // this handler.
            this.DragMove();
        }
        /// <summary>
        /// 是否置顶
        /// </summary>
        private void ontop_Checked(object sender, RoutedEventArgs e)
        {
            this.Topmost = true;
        }

        private void ontop_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Topmost = false;
        }
        /// <summary>
        /// 切换添加新内容界面
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Add.Visibility = Visibility.Collapsed;
            ContentListbox.Visibility = Visibility.Collapsed;
            Note_textbox.Clear();
            // A height of 216 with a bottom margin of -180 lets the taller box spread over the
            // space the collapsed list box left, instead of pushing the layout out.
            Note_textbox.Height = 216;
            Note_textbox.Margin = new Thickness(0, 8, 0, -180);
            navigation_grid.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 返回上一个界面
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            Note_textbox.Clear();
            // Restores the one-line size and zero margin that Save and Update also set when they
            // return to the list.
            Note_textbox.Height = 22;
            Note_textbox.Margin = new Thickness(0, 8, 0, 0);
            ContentListbox.Visibility = Visibility.Visible;
            navigation_grid.Visibility = Visibility.Collapsed;
            Update.Visibility = Visibility.Collapsed;
            Add.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// 保存新笔记
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Note(Content) VALUES(@Content)",con);
            // Binding the text as a parameter keeps quotes in a note from changing the SQL.
            cmd.Parameters.AddWithValue("@Content", Note_textbox.Text);
            // Close runs in finally, so a failed insert does not leave the shared connection open.
            con.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }
            // If the insert throws, the exception passes on after finally, so the refresh and view
            // reset are skipped.
            RefreshData();
            Note_textbox.Clear();
            Note_textbox.Height = 22;
            Note_textbox.Margin = new Thickness(0, 8, 0, 0);
            navigation_grid.Visibility = Visibility.Collapsed;
            Add.Visibility = Visibility.Visible;
            ContentListbox.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// 更新笔记
        /// </summary>
        private void Update_Click(object sender, RoutedEventArgs e)
        {
            // Positional ? placeholders take parameters in the order they are added: Content
            // first, then ID.
            SQLiteCommand cmd = new SQLiteCommand("UPDATE Note SET Content=? WHERE ID=?",con);
            con.Open();
            cmd.Parameters.AddWithValue("@Content", Note_textbox.Text);
            cmd.Parameters.AddWithValue("@ID", ContentListbox.SelectedValue);
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }
            RefreshData();
            Note_textbox.Clear();
            Note_textbox.Height = 22;
            Note_textbox.Margin = new Thickness(0, 8, 0, 0);
            navigation_grid.Visibility = Visibility.Collapsed;
            Update.Visibility = Visibility.Collapsed;
            Add.Visibility = Visibility.Visible;
            ContentListbox.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// 双击笔记内容进入更新界面编辑
        /// </summary>
        private void ContentListbox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ContentListbox.Visibility = Visibility.Collapsed;
            Note_textbox.Height = 216;
            Note_textbox.Margin = new Thickness(0, 8, 0, -180);
            navigation_grid.Visibility = Visibility.Visible;
            Update.Visibility = Visibility.Visible;
            Add.Visibility = Visibility.Collapsed;
            // Index 1 reads the second column that SELECT * returned; with nothing selected, the
            // text box keeps whatever text it had.
            DataRowView drv = this.ContentListbox.SelectedItem as DataRowView;
            if (drv != null)
            {
                Note_textbox.Text = drv[1].ToString();
            }
            
        }
        /// <summary>
        /// 删除笔记内容
        /// </summary>
        private void ContentListbox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only the Delete key acts, and the selected row is removed at once, with no
            // confirmation.
            if (e.Key == System.Windows.Input.Key.Delete)
           {
               SQLiteCommand cmd = new SQLiteCommand("DELETE FROM Note WHERE ID=?",con);
               con.Open();

               // Through SelectedValuePath, SelectedValue is the ID column of the selected row.
               cmd.Parameters.AddWithValue("@ID", ContentListbox.SelectedValue);
               try
               {
                   cmd.ExecuteNonQuery();
               }
               finally
               {
                   con.Close();
               }
               RefreshData();
           }
        }
    }
}
