import System;
import System.Windows.Forms;
import QuanoDor.VUExcal;

try
{
  Main.Start(Vegas, ScriptFile);
}
catch (e)
{
  MessageBox.Show("JScript: " + e.ToString() );
}
