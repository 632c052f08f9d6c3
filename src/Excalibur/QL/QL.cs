using System;
using System.Windows.Forms;
using System.Drawing;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.QL
{
    //ConfigFile Class
    internal class ConfigInfo : SettingsBase
    {
        public string xPos = "70";
        public string yPos = "380";
        public bool chkAutoRegion = true;
        public bool chkDoRegions = true;
        public string txtQLDir = "c:\\";
        public Font QLFont = new Font("arial black", 24);
        public Color QLColor = Color.White;
        public Color BGColor = Color.Black;
        public bool chkTransBG = false;
        public bool chkCount = false;
        public string txtCStart = "00:00:00:00";
        public string txtCEnd = "00:00:10:00";
        public string txtCInc = "00:00:01:00";
        public bool chkQLRegion = false;
        public bool chkQLRegDown = false;
        public bool chkComment = false;

        internal ConfigInfo(SettingsManager manager)
            : base(manager, "QL")
        {
        }
    }
    
    //Main Quick Labels Code
    public class QL
    {
        private Sony.Vegas.Vegas Vegas;

        public QL(Sony.Vegas.Vegas vegas)
        {
            Vegas = vegas;
        }

        public void QckL(float xPos, float yPos, bool DoRegions, string QLDir, Font QLFont, Color QLFontColor, 
                 Color QLBGColor, bool CKBG, bool doCount, string CStart, string CEnd, string CInc, bool doRegion, bool doRegDown)
        {
            Common Tools = new Common(Vegas);
            DateTime now = DateTime.Now;
            // The date and time parts are joined without padding, and each image gets a count
            // suffix after this base name.
            string BaseFile = "QL" + now.Year + now.Month + now.Day + now.Hour + now.Minute + now.Second;
            int count = 0; //counter to append file name
            string effectName = "Sony Chroma Keyer";
            string presetName = "Pure Green Screen";
            Sony.Vegas.PlugInNode videofx = Vegas.VideoFX;
            // The chroma key effect is built once and the same instance is added to every keyed
            // event.
            Sony.Vegas.PlugInNode chromaKeyerNode = videofx.GetChildByName(effectName);
            Sony.Vegas.Effect effect = new Sony.Vegas.Effect(chromaKeyerNode);
            Sony.Vegas.Track newTrack = new Sony.Vegas.VideoTrack(0, "Quick Labels");
            Vegas.Project.Tracks.Add(newTrack);
            Tools.DeselectAllEvents();

            //Regions
            if (DoRegions)
            {
                // Leaving here skips the counter and the logo, and takes back the new track.
                if (Vegas.Project.Regions.Count < 1)
                {
                    MessageBox.Show("There are no regions on the timeline.");
                    Vegas.Project.Tracks.Remove(newTrack);
                    return;
                }
                foreach (Sony.Vegas.Region regLabel in Vegas.Project.Regions)
                {
                    SetImage(newTrack, regLabel.Label, regLabel.Position, regLabel.Length, QLDir, BaseFile, count, QLFont, QLFontColor, QLBGColor, CKBG, effect, presetName);
                    count++;
                }
            }
            //Counter
            if (doCount)
            {
                // Counter labels start at the cursor, or at the selection start in selection mode.
                Sony.Vegas.Timecode eventPos = Vegas.Cursor;
                Sony.Vegas.Timecode Inc = new Sony.Vegas.Timecode(CInc);
                Sony.Vegas.Timecode tStart = new Sony.Vegas.Timecode(CStart);
                Sony.Vegas.Timecode tEnd = new Sony.Vegas.Timecode(CEnd);
                Sony.Vegas.Timecode tCInc = new Sony.Vegas.Timecode(CInc);
                if (doRegion)
                {
                    eventPos = Vegas.SelectionStart;
                    // In selection mode the entered end is ignored and the span is set by the
                    // selection. For example, start 00:00:05:00 with a ten-second selection ends
                    // at 00:00:15:00.
                    tEnd = tStart + Vegas.SelectionLength;
                    if (doRegDown) //as we want to go down, just take the cintant.  the increment will be negative
                    {
                        // Counting down subtracts the selection length from the start instead.
                        tEnd = tStart - Vegas.SelectionLength; 
                    }
                }
                // A zero step would never move tStart toward tEnd, so either loop below would run
                // forever; the check must stay before the loops.
                if (!(tCInc < new Sony.Vegas.Timecode(0)) && !(tCInc > new Sony.Vegas.Timecode(0)))
                {
                    MessageBox.Show("The change value cannot be zero");
                    return;
                }
                // Inc is forced positive because it is both each event's length and the timeline
                // step, so events always move forward even when the labels count down.
                if (Inc < new Sony.Vegas.Timecode(0))
                {
                    Inc = new Sony.Vegas.Timecode(0) - Inc;
                }
                // The label step's sign must match the direction from tStart to tEnd, or the loop
                // condition never fails; an end equal to the start counts down. For example, start
                // 00:00:10:00, end 00:00:00:00 and step 00:00:01:00 gives a step of minus one
                // second, and start 0, end 10 and step minus one second gives plus one second.
                if ((tEnd <= tStart) == (tCInc > new Sony.Vegas.Timecode(0))) //check to see if the sign is wrong
                {
                    tCInc = new Sony.Vegas.Timecode(0) - tCInc; //flip it
                }
                // Counting down over a selection always uses a negative label step, whatever sign
                // was entered.
                if (doRegion && doRegDown && tCInc > new Sony.Vegas.Timecode(0)) //check to see if this is used with labels going down
                {
                    tCInc = new Sony.Vegas.Timecode(0) - tCInc; //flip it
                }
                // Both loops include the end value, so 00:00:00:00 to 00:00:10:00 in one-second
                // steps makes 11 labels.
                if (tStart < tEnd)
                {
                    while (tStart <= tEnd)
                    {
                        SetImage(newTrack, tStart.ToString(), eventPos, Inc, QLDir, BaseFile, count, QLFont, QLFontColor, 
                             QLBGColor, CKBG, effect, presetName);
                        eventPos += Inc;
                        tStart += tCInc;
                        count++;
                    }
                    
                }
                else
                {
                    while (tStart >= tEnd)
                    {
                        SetImage(newTrack, tStart.ToString(), eventPos, Inc, QLDir, BaseFile, count, QLFont, QLFontColor,
                             QLBGColor, CKBG, effect, presetName);
                        eventPos += Inc;
                        tStart += tCInc;
                        count++;
                    }
                }
            }
            EventTools.EventTools ETools = new EventTools.EventTools(Vegas);
            ETools.Logo(true, xPos, yPos);
        }
        
        private string CreateImage(string Line1, string Line2, string FilePath, int count, Font QLFont, Color QLFontColor, Color QLBGColor, bool CKBG)
        {
            Common Tools = new Common(Vegas);
            FilePath = FilePath + Tools.LeadingZero(count) + ".png";
            // This first bitmap only supplies a Graphics to measure with and is thrown away.
            Bitmap Filep = new Bitmap(500, 100, System.Drawing.Imaging.PixelFormat.Format32bppPArgb );
            Graphics g = Graphics.FromImage(Filep);

            SizeF strSize1 = g.MeasureString(Line1, QLFont); //measure char length
            SizeF strSize2 = g.MeasureString(Line2, QLFont); //measure char length

            g.Dispose();
            Filep.Dispose();


            // The saved image is sized exactly to the measured text of both lines (the second is
            // empty for a label of up to 40 characters), and to one pixel for an empty label.
            Filep = new Bitmap(Math.Max(1, (int)Math.Max(strSize1.Width, strSize2.Width)), Math.Max(1, (int)(strSize1.Height + strSize2.Height)), System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            g = Graphics.FromImage(Filep);
            if (CKBG)
            {
                // Pure green fills the background so the green-screen keyer preset can remove it.
                g.Clear(Color.FromArgb(00, 255, 00));
            }
            else
            {
                g.Clear(QLBGColor);
            }

            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Near;

            int x = 2;
            int y = 2;

            System.Drawing.Brush textBrush = new SolidBrush(QLFontColor);

            // A black copy offset down-right and a white copy offset up-left frame the coloured
            // text drawn last. The second line is drawn under the first.
            string text = Line1 + "\n" + Line2;
            g.DrawString(text, QLFont, System.Drawing.Brushes.Black, x + 1, y + 1, strFormat);            
            g.DrawString(text, QLFont, System.Drawing.Brushes.White, x - 1, y - 1, strFormat);
            g.DrawString(text, QLFont, textBrush, x, y, strFormat);

            try
            {
                Filep.Save(FilePath, System.Drawing.Imaging.ImageFormat.Png);
            }
            finally
            {
                g.Dispose();
                Filep.Dispose();
                textBrush.Dispose();
                strFormat.Dispose();
            }
            return FilePath;
        }
        private void SetImage(Sony.Vegas.Track Mtrack, string myLabel, Sony.Vegas.Timecode lPos, Sony.Vegas.Timecode lLen, string QLDir, string BaseFile, int count, Font QLFont, Color QLFontColor, 
                              Color QLBGColor, bool CKBG, Sony.Vegas.Effect effect, string presetName)
        {
            string newFile = null;
            string Line1 = "";
            string Line2 = "";
            Line1 = myLabel;
            Line2 = "";
            // Labels longer than 40 characters keep the first 40 in Line1 and the rest in Line2.
            if (Line1.Length > 40)
            {
                Line2 = Line1.Substring(40);
                Line1 = Line1.Substring(0, 40);
            }
            // The image number is one higher than the caller's count, so files are numbered from
            // 1.
            count++;
            newFile = CreateImage(Line1, Line2, System.IO.Path.Combine(QLDir, BaseFile), count, QLFont, QLFontColor, QLBGColor, CKBG);
            Sony.Vegas.Media mStill = new Sony.Vegas.Media(newFile);
            Sony.Vegas.MediaStream mStream = mStill.Streams[0] as Sony.Vegas.MediaStream;
            Sony.Vegas.VideoEvent vEvent = new Sony.Vegas.VideoEvent(lPos, lLen); //Place on timeline
            Mtrack.Events.Add(vEvent);
            Sony.Vegas.Take vTake = new Sony.Vegas.Take(mStream);
            vEvent.Takes.Add(vTake);
            // Each new label event is left selected, following the deselect done before the track
            // is filled.
            vEvent.Selected = true;
            if (CKBG)
            {
                vEvent.Effects.Add(effect);
                // The preset is set after the effect is added to the event.
                effect.Preset = presetName;
            }
        }
    }
}
