/*
 * A user control for the public chat room, made of a read-only styled message log, a list of
 * online users and an input line with a send button. The public write methods can be called from
 * any thread: off the UI thread they re-post themselves with BeginInvoke and return at once. User
 * actions leave the control only as events that carry text. The send button raises NotifyDaddy,
 * Enter raises NotifyEnter, and a double-click on a name in the list raises NotifyPrivate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EOffice.Business;

namespace EOffice.Presentation
{
    public partial class ctrPublicRoom : UserControl
    {
        /// <summary>
        /// The button and the Enter key raise different events with the same payload, so a host has
        /// to handle both to receive every message typed.
        /// </summary>
        public event EventHandler NotifyDaddy;
        public event EventHandler NotifyEnter;
        public event EventHandler NotifyPrivate;

        public string localuser;

        // bang mau, font va kieu chu (MessageColor, FontTypeNum, BItype)
        private static readonly Color[] Colors = { Color.Black, Color.Red, Color.Green, Color.Blue, Color.Purple, Color.DarkBlue };
        /// <summary>
        /// This has a single entry, so the font index passed to WriteMessage must be 0.
        /// </summary>
        private static readonly string[] Fonts = { "Microsoft Sans Serif" };
        /// <summary>
        /// The bi index picks the style: 0 is regular, 1 bold, 2 italic and 3 bold italic.
        /// </summary>
        private static readonly FontStyle[] Styles = { FontStyle.Regular, FontStyle.Bold, FontStyle.Italic, FontStyle.Bold | FontStyle.Italic };

        public ctrPublicRoom()
        {
            InitializeComponent();
        }

        // Ghi mot dong vao khung tro chuyen
        public void WriteMessage(string message, int color, int font, int bi)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string, int, int, int>(WriteMessage), message, color, font, bi);
                return;
            }
            // Putting the caret at the end first makes the colour and font apply only to the text
            // appended next, so earlier lines keep their styles; for example, (msg, 1, 0, 1)
            // appends msg in red bold.
            richTextBox1.SelectionStart = richTextBox1.TextLength;
            richTextBox1.SelectionColor = Colors[color];
            richTextBox1.SelectionFont = new Font(Fonts[font], richTextBox1.Font.Size, Styles[bi]);
            richTextBox1.AppendText(message + Environment.NewLine);
        }

        // Xoa danh sach nguoi dung online
        public void DeleteTextBox3()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(DeleteTextBox3));
                return;
            }
            // The list is rebuilt by calling this and then WriteTextBoxOnlineUser once per name;
            // each name goes on its own line.
            textBox3.Clear();
        }

        // Them mot nguoi dung vao danh sach online
        public void WriteTextBoxOnlineUser(string name)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(WriteTextBoxOnlineUser), name);
                return;
            }
            textBox3.AppendText(name + Environment.NewLine);
        }

        // Gui tin nhan bang nut "Gui"
        private void button1_Click(object sender, EventArgs e)
        {
            // Only the length is checked, so text made only of spaces is still sent.
            if (textBox1.Text.Length == 0) return;
            NotifyDaddy?.Invoke(this, new NotifyDaddyEventArgs(textBox1.Text));
            // Clearing happens after the synchronous invoke, so handlers must take the text from
            // the event args rather than from the box.
            textBox1.Clear();
        }

        // Gui tin nhan bang phim Enter
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // This is set before the empty check, so Enter never reaches the box, even when
            // nothing is sent.
            e.SuppressKeyPress = true;
            if (textBox1.Text.Length == 0) return;
            NotifyEnter?.Invoke(this, new NotifyEnterEventArgs(textBox1.Text));
            textBox1.Clear();
        }

        // Nhap doi vao ten de mo phong rieng
        private void textBox3_DoubleClick(object sender, EventArgs e)
        {
            // The name comes from the current selection, so the user must first select it. An
            // empty or whitespace-only selection raises nothing.
            string name = textBox3.SelectedText.Trim();
            if (name.Length > 0)
                NotifyPrivate?.Invoke(this, new NotifyPrivateEventArgs(name));
        }
    }
}
