// Stand-in for the games menu program the game viewer starts: a window showing the word it was
// started with.
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Form menu = new Form();
        menu.Text = "Hlavní menu";
        Label word = new Label();
        word.Dock = DockStyle.Fill;
        word.Text = string.Join(" ", args);
        menu.Controls.Add(word);
        Application.Run(menu);
    }
}
