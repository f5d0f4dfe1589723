// The animation player that owns MenuDialog is a host that is not here: a plain window stands in
// for it and only shows the dialog and reports a new game in its title.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InteractiveAnimationViewer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form player = new Form();
            player.Text = "InteractiveAnimationViewer";
            player.StartPosition = FormStartPosition.Manual;
            player.Location = new Point(0, 0);
            player.Size = new Size(800, 600);
            player.Shown += delegate
            {
                MenuDialog menu = new MenuDialog();
                menu.Location = new Point(player.Left + (player.Width - menu.Width) / 2, player.Top + (player.Height - menu.Height) / 2);
                menu.PlayNewGame += delegate { player.Text = "New game started"; };
                menu.Show(player);
            };
            Application.Run(player);
        }
    }
}
