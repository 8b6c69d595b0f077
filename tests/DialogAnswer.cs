using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BuildLandBusiness.Tests
{
    /// <summary>
    /// Answers the message boxes that the library shows, as a user would: a WinForms timer on the
    /// calling thread closes each open dialog with the answer given for its caption.
    /// </summary>
    internal sealed class DialogAnswer : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        public readonly List<string> Captions = new List<string>();
        public readonly List<string> Texts = new List<string>();

        public DialogAnswer(DialogResult answer, string caption = null, DialogResult otherAnswer = DialogResult.OK)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Captions.Add(form.Text);
                    AddTexts(form);
                    form.DialogResult = caption == null || form.Text == caption ? answer : otherAnswer;
                }
            };
            timer.Start();
        }

        private void AddTexts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                Texts.Add(child.Text);
                AddTexts(child);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
