// Stand-in for Microsoft.WindowsCE.Forms, the Windows CE notification bubble, which no registry
// here serves: a small window titled with Caption that shows the HTML Text as plain text, with a
// button for each <input type=button> in it; a click raises ResponseSubmitted with its name.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class ResponseSubmittedEventArgs : EventArgs
    {
        public ResponseSubmittedEventArgs(string response)
        {
            Response = response;
        }

        public string Response { get; private set; }
    }

    public delegate void ResponseSubmittedEventHandler(object sender, ResponseSubmittedEventArgs e);

    public class Notification : Component
    {
        public string Caption = "";
        /// <summary>
        /// Critical is stored but ignored by this stub; on Windows CE a critical notification is
        /// shown with a red border.
        /// </summary>
        public bool Critical;
        public string Text = "";
        public event ResponseSubmittedEventHandler ResponseSubmitted;
        private Form m_window;

        public bool Visible
        {
            get { return m_window != null; }
            set
            {
                if (m_window != null)
                {
                    m_window.Dispose();
                    m_window = null;
                }
                if (value)
                {
                    m_window = CreateWindow();
                    m_window.Show();
                }
            }
        }

        private static string Attribute(string tag, string name)
        {
            return Regex.Match(tag, name + @"\s*=\s*['""]?([^'""\s>]*)", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        private Form CreateWindow()
        {
            Form window = new Form();
            window.Text = Caption;
            window.ControlBox = false;
            window.TopMost = true;
            window.ClientSize = new Size(240, 120);

            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.Text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Text, "<[^>]*>", " "), @"\s+", " ")).Trim();

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 32;
            foreach (Match input in Regex.Matches(Text, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                if (Attribute(input.Value, "type").ToLowerInvariant() == "button")
                {
                    Button button = new Button();
                    button.Name = Attribute(input.Value, "name");
                    button.Text = Attribute(input.Value, "value");
                    button.Click += delegate
                    {
                        if (ResponseSubmitted != null)
                        {
                            ResponseSubmitted(this, new ResponseSubmittedEventArgs(button.Name));
                        }
                    };
                    buttons.Controls.Add(button);
                }
            }

            window.Controls.Add(text);
            window.Controls.Add(buttons);
            return window;
        }
    }
}
