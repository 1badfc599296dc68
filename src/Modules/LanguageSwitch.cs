/*
 * Relabels an open form in another culture, using its type's resources. The form caption comes
 * from "$this.Text", and ChangeText then walks every nested control by Name and each ListView
 * column header by Tag. A missing resource leaves that text as it is.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace tons.Globalization
{
    public static class LanguageSwitch
    {
        public static void ChangeCurrentThreadUICulture(string name)
        {
            // An unknown culture name throws CultureNotFoundException, and the thread's culture is
            // left as it was.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
        }

        public static void ChangeLanguage(Form form, string name)
        {
            ComponentResourceManager resources = new ComponentResourceManager(form.GetType());
            CultureInfo culture = new CultureInfo(name);

            SetText(form, resources.GetString("$this.Text", culture));
            ChangeText(form.Controls, resources, culture);
        }

        private static void ChangeText(Control.ControlCollection controls, ComponentResourceManager resources, CultureInfo culture)
        {
            foreach (Control control in controls)
            {
                SetText(control, resources.GetString(control.Name + ".Text", culture));

                if (control is ListView listView)
                {
                    foreach (ColumnHeader header in listView.Columns)
                    {
                        // Headers are keyed by Tag rather than Name, so a header with a null Tag
                        // looks up ".Text".
                        string text = resources.GetString(header.Tag + ".Text", culture);
                        if (text != null)
                            header.Text = text;
                    }
                }
                ChangeText(control.Controls, resources, culture);
            }
        }

        private static void SetText(Control control, string text)
        {
            if (text != null)
                control.Text = text;
        }
    }
}
