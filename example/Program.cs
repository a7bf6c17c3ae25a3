using System;
using System.Drawing;
using System.Windows.Forms;
using ImageButtonCtrl;

// Hosts one ImageButton. Arguments: PNG files for the normal, hover, pushed and disabled images,
// then an optional transparency colour as #RRGGBB. An empty argument leaves that image unset.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        ImageButton button = new ImageButton();
        button.Location = new Point(10, 10);
        button.NormalImage = Load(args, 0);
        button.HoverImage = Load(args, 1);
        button.PushedImage = Load(args, 2);
        button.DisabledImage = Load(args, 3);
        if (args.Length > 4)
        {
            button.TransparencyColor = ColorTranslator.FromHtml(args[4]);
        }
        button.Click += (sender, e) => Console.WriteLine("Click");

        CheckBox enabled = new CheckBox();
        enabled.Text = "Enabled";
        enabled.Checked = true;
        enabled.Location = new Point(10, button.Bottom + 10);
        enabled.CheckedChanged += (sender, e) => button.Enabled = enabled.Checked;

        Form form = new Form();
        form.Text = "ImageButton";
        form.ClientSize = new Size(Math.Max(button.Right, enabled.Right) + 10, enabled.Bottom + 10);
        form.Controls.Add(button);
        form.Controls.Add(enabled);
        Application.Run(form);
    }

    private static Bitmap Load(string[] args, int index)
    {
        return args.Length > index && args[index] != "" ? new Bitmap(args[index]) : null;
    }
}
