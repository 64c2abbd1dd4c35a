// A stand-in for the Flow application, which this project does not hold: one window titled
// "Flow", so that the launcher has a real program to unpack and start.
using System;
using System.Windows.Forms;

static class Flow
{
    [STAThread]
    static void Main()
    {
        Application.Run(new Form { Text = "Flow" });
    }
}
