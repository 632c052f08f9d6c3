/*
 * Runs editing commands on the selected events of the current Vegas project. Each command walks
 * Vegas.Project.Tracks and changes the start, length, fades, transitions or video-motion keyframes
 * of the events it picks. The only shared state is the Vegas instance passed to the constructor.
 * Several commands build a fresh Common helper from that instance for event lookup, aspect
 * matching, scaling and panning. Logo calls MatchAspect itself before it rescales, and
 * EventsToMarkers moves each event through PlaceImageOnTimeline so the take offset is kept.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using Sony.Vegas;
 

namespace Excalibur.EventTools
{
    public class EventTools
    {
       /// <summary>
       /// Set once by the constructor and read by every public command.
       /// </summary>
       private Vegas Vegas;
       
       public EventTools(Vegas vegas)
        {
          // Initializes a new instance of this class.
          // The current Vegas instance is passed as a parameter.
        	Vegas = vegas;
        }
       
		public void MatchAspect()
		{
			Common c = new Common(Vegas);
			float PrWidth = Vegas.Project.Video.Width;
			float PrHeight = Vegas.Project.Video.Height;
			double PrPixAsp = Vegas.Project.Video.PixelAspectRatio;
			// Display aspect of the project frame. For example, 720x480 with pixel aspect 0.9091
			// gives about 1.364, and 1920x1080 with pixel aspect 1.0 gives about 1.778.
			double PrAspR = PrPixAsp * PrWidth / PrHeight;
			
			// When Common reports no selected video events, the check below fails for every event
			// and nothing is changed.
			float CntS = c.GetSelectionCount(MediaType.Video);

			foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks) {
				if (trk.IsVideo())  {
					foreach (TrackEvent evnt in trk.Events) {
						if (CntS > 0 && evnt.Selected) {
							MediaStream mStrm = c.GetActiveMediaStream(evnt);
							if (mStrm != null) {
								VideoStream vStrm = mStrm as VideoStream;
								double evPixRatio = vStrm.PixelAspectRatio;
								VideoEvent vEvent = evnt as VideoEvent;
								VideoMotionKeyframes vKFs = vEvent.VideoMotion.Keyframes;
								// Every keyframe of the event is passed to
								// Common.MatchOutputAspect along with the media's pixel aspect and
								// the project aspect computed above.
								for(int num = vKFs.Count - 1; num >= 0; num--)
								{
									VideoMotionKeyframe vKF = vKFs[num];
									c.MatchOutputAspect(vKF, evPixRatio, PrAspR);
								}
							}
						}

					}
				}
			}
			// Refreshes the Vegas interface so the changed keyframes show up.
			Vegas.UpdateUI();
		}
		

		
		
		/// <summary>
		/// Unsplits split media that were split, yet are on the same media path
		/// </summary>
		public void Unsplit()
		{
			
			// Reset for each track and set once that track has any selected event, so the length
			// write after the scan runs only when a first event exists.
			bool trackHasSelection = false;
			
			TrackEvent firstSelected = null;
			Timecode totalLength = new Timecode("00:00:00:00");
			foreach (Track trk in Vegas.Project.Tracks) {
				
				bool haveFirst = false;
				trackHasSelection = false;
				// The first selected event on a track is kept. Each later selected event with the
				// same media path adds its length to the total and is removed. For example,
				// selected pieces of 5s and 3s from one file leave one 8s event.
				for (int eventIndex = 0; eventIndex < trk.Events.Count; eventIndex++)
				{
					TrackEvent evnt = trk.Events[eventIndex];
					if (evnt.Selected)
					{
						trackHasSelection = true;
						if (haveFirst)
						{
							Take take = evnt.ActiveTake;
							Take firstTake = firstSelected.ActiveTake;
							// if they're the same clip we have work to do
							if(take.MediaPath==firstTake.MediaPath)
							{
								// add the length to the first clip's length
								totalLength += evnt.Length;
								// delete the clip and its take
								evnt.Takes.Remove(take);
								trk.Events.Remove(evnt);
								// Removing the event shifts the next one into this index. Stepping
								// back keeps that event from being skipped.
								eventIndex--;
							}
							else
								// don't merge different clips
								break;
						}
						else
						{
							firstSelected = evnt;
							// The total starts from the kept event's own length.
							totalLength = firstSelected.Length;
							haveFirst = true;
						}
					}
				}
				if (trackHasSelection) {	
					firstSelected.Length = totalLength;
				}
			
			}
			if (trackHasSelection) {	
				firstSelected.Length = totalLength;
			}
		}
		
		public void Randomize()
		{
			// Counts the selected events on selected tracks, shuffles them, and lays them end to
			// end from the start of the first one counted.
			Timecode zeroTm = new Timecode("00:00:00:00");
			
			int cnt;
			int i;
			
			Take activeTake = null;
			Timecode offset = zeroTm;
			Random rnd = new Random();
			Timecode st = zeroTm;
			
			cnt = 0;
			foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
			{
				if (trk.Selected)
				{
					foreach (TrackEvent evnt in trk.Events)
					{
						if (evnt.Selected)
						{
							if (cnt == 0)
							{
								// The start of the first selected event in track order is where
								// the shuffled sequence begins.
								st = evnt.Start;
							}
							cnt++;
						}
					}
				}
			}
			// Fewer than two events leave nothing to reorder.
			if (cnt < 2)
			{
				MessageBox.Show("Not enough events were selected");
				return;
			}
						
			// Both arrays are indexed from 1 to cnt. Slot 0 is never used, so a 0 in cntArray can
			// mean "slot not yet filled".
			int[] cntArray = new int[cnt + 1];
			TrackEvent[] evntArray = new TrackEvent[cnt + 1];
			int curr;
			
			curr = 0;
			for (i = 0; i <= cnt; i++)
			{
				cntArray[i] = curr;
			}
			// Builds a random permutation. Each number i goes into a random empty slot, and the
			// draw is repeated until an empty slot is hit, which always exists while i is at most
			// cnt. For example, cnt=3 could give slots [_,2,3,1].
			for (i = 1; i <= cnt; i++)
			{
				curr = rnd.Next(1, cnt+1);
				// if the number already exists in the list, get a new number
				while (cntArray[curr] != 0)
				{
					curr = rnd.Next(1, cnt+1);
				}
				cntArray[curr] = i;
			}

			// Fills evntArray[i] with the selected event whose 1-based order equals cntArray[i].
			// With [_,2,3,1], the events come out in the order 2, 3, 1.
			for (i = 1; i <= cnt; i++)
			{
				curr = 0;
				foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
				{
					if (trk.Selected)
					{
						foreach (TrackEvent evnt in trk.Events)
						{
							if (evnt.Selected)
							{
								curr++;
								if (curr == cntArray[i])
								{
									evntArray[i] = evnt;
								}
							}
						}
					}
				}
			}
			
			for (i = 1; i <= cnt; i++)
			{
				activeTake = evntArray[i].ActiveTake;
				// The take offset is read before the start moves and written back afterwards, so
				// the move leaves the media offset as it was.
				offset = activeTake.Offset;
				evntArray[i].Start = st;
				activeTake.Offset = offset;
				// Each event starts where the previous one ends, so the sequence has no gaps.
				st += evntArray[i].Length;
			}
			for (i = 1; i <= cnt; i++)
			{
				// All fades on the reordered events are cleared.
				evntArray[i].FadeIn.Length = zeroTm;
				evntArray[i].FadeOut.Length = zeroTm;
			}
		}
		
		public void FadeWiz(string FadeInText, string FadeOutText, bool dofront, bool doend, bool NoFront, bool NoEnd, bool SetInType, int InType, bool SetOutType, int OutType)
		{
			// A cursor-based fade applies only to events that the cursor lies strictly inside.
			// Otherwise the typed lengths are used.
			Timecode CurPos = Vegas.Cursor;
			Timecode InLen = new Timecode(FadeInText);
			Timecode OutLen = new Timecode(FadeOutText);
			foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
			{
				foreach (TrackEvent evnt in trk.Events)
				{
					if (evnt.Selected)
					{
						if (NoFront != true)
						{
							if (dofront)
							{
								if (evnt.Start + evnt.Length > CurPos && evnt.Start < CurPos)
								{
									// The fade-in runs from the event start to the cursor. For
									// example, an event at 10s, 6s long, with the cursor at 12s
									// gets a 2s fade-in.
									evnt.FadeIn.Length = CurPos - evnt.Start;
								}
							}
							else
							{
								evnt.FadeIn.Length = InLen;
							}
						}
						if (SetInType)
						{
							// Values 0 to 4 map to Sharp, Slow, Linear, Fast and Smooth. Any other
							// value leaves the curve unchanged.
							switch (InType)
							{
								case 0:
									evnt.FadeIn.Curve = CurveType.Sharp;
									break;
								case 1:
									evnt.FadeIn.Curve = CurveType.Slow;
									break;
								case 2:
									evnt.FadeIn.Curve = CurveType.Linear;
									break;
								case 3:
									evnt.FadeIn.Curve = CurveType.Fast;
									break;
								case 4:
									evnt.FadeIn.Curve = CurveType.Smooth;
									break;
							}
						}
						if (NoEnd != true)
						{
							if (doend)
							{
								if (evnt.Start + evnt.Length > CurPos && evnt.Start < CurPos)
								{
									// The fade-out covers the rest of the event after the cursor.
									// In the same example, it is 6s - (12s - 10s) = 4s.
									evnt.FadeOut.Length = evnt.Length - (CurPos - evnt.Start);
								}
							}
							else
							{
								evnt.FadeOut.Length = OutLen;
							}
						}
						if (SetOutType)
						{
							switch (OutType)
							{
								case 0:
									evnt.FadeOut.Curve = CurveType.Sharp;
									break;
								case 1:
									evnt.FadeOut.Curve = CurveType.Slow;
									break;
								case 2:
									evnt.FadeOut.Curve = CurveType.Linear;
									break;
								case 3:
									evnt.FadeOut.Curve = CurveType.Fast;
									break;
								case 4:
									evnt.FadeOut.Curve = CurveType.Smooth;
									break;
							}
						}
					}
				}
			}
		}
		
		public void Overlap(string OverDistText, int OverType)
		{
			Common c = new Common(Vegas);
			TrackEvent evnt = c.FindSelectedEvent();
			TrackEvent preEvent = c.FindPreviousEvent();
			// The take offset is saved so it can be restored after the start moves below.
			Timecode actOffset = evnt.ActiveTake.Offset;
			double evntStart = evnt.Start.ToMilliseconds();
			double evntLength = evnt.Length.ToMilliseconds();
			Timecode OverDist = new Timecode(OverDistText);

			// Type 1 lengthens the previous event by the overlap and keeps its start. Lengths are
			// worked in milliseconds and turned back into Timecode.
			if (OverType == 1)
			{
				evntStart = preEvent.Start.ToMilliseconds();
				evntLength = preEvent.Length.ToMilliseconds();
				evntLength = evntLength + (OverDist.ToMilliseconds());
				preEvent.AdjustStartLength(new Timecode(evntStart), new Timecode(evntLength), true);
			}
			// Type 2 moves the selected event's start earlier by the overlap and lengthens it by
			// the same amount, so its end stays put.
			if (OverType == 2)
			{
				evntStart = evntStart - (OverDist.ToMilliseconds());
				evntLength = evntLength + (OverDist.ToMilliseconds());
				evnt.AdjustStartLength(new Timecode(evntStart), new Timecode(evntLength), false);
				actOffset = evnt.ActiveTake.Offset;
			}
			if (evnt.Start.ToMilliseconds() != preEvent.Start.ToMilliseconds())
			{
				// Places the selected event so it begins the overlap distance before the previous
				// event ends. For example, with the previous event at 0s, 10s long, and a 1s
				// overlap, the selected event starts at 9s.
				evnt.Start = (preEvent.Start + preEvent.Length) - OverDist;
				evnt.ActiveTake.Offset = actOffset;
			}
		}
		
		public void ZoomWizard(string PBSDist, int zDir, bool doMatchAspect, bool doAutoPan, bool RIF, bool Rotate, int MaxAngle, int PctRotate)
		{
			Common c = new Common(Vegas);
			float PrWidth = Vegas.Project.Video.Width;
			float PrHeight = Vegas.Project.Video.Height;
			double PrPixAsp = Vegas.Project.Video.PixelAspectRatio;
			double PrAspR = PrPixAsp * PrWidth / PrHeight;
			
			Random rnd = new Random();
			bool ZoomIn = true;
			float outPIP = 100;
			bool altPan = false;
			
			// zDir 1 starts with a zoom out. zDir 2 alternates and zDir 3 picks at random for each
			// event. Any other value starts with a zoom in and never changes.
			if (zDir == 1)
			{
				ZoomIn =  false;
			}
			
			// The scale used for the zoom is 100 plus the typed distance. For example, "20" gives
			// 120.
			outPIP += System.Convert.ToSingle(PBSDist);

			
			foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
			{
				foreach (TrackEvent evnt in trk.Events)
				{
					if (evnt.Selected == false)
					{
						continue;
					}
					if (evnt.IsVideo() == false)
					{
						continue;
					}
					VideoEvent vEvent = (VideoEvent)evnt;
					VideoMotionKeyframes vKFs = vEvent.VideoMotion.Keyframes;
					if (RIF != false)
					{
						vEvent.ReduceInterlace = true;
					}

					VideoMotionKeyframe vKF0 = vKFs[0];
					// Frame size on the first keyframe before any aspect matching. The pans are
					// measured against this size.
					float Wd0 = Math.Abs(vKF0.TopRight.X - vKF0.TopLeft.X);
					float Hg0 = Math.Abs(vKF0.BottomLeft.Y - vKF0.TopLeft.Y);
	
					altPan = false;
					// Pans run vertically when the frame is taller than wide.
					if (Hg0 > Wd0)
					{
						altPan = true;
					}
					if (doMatchAspect != false)
					{
						MediaStream mStrm = c.GetActiveMediaStream(evnt);
						if (mStrm != null)
						{
							VideoStream vStrm = mStrm as VideoStream;
							double evPixRatio = vStrm.PixelAspectRatio;
							for(int num = vKFs.Count - 1; num >= 0; num--)
							{
								VideoMotionKeyframe vKF = vKFs[num];
								c.MatchOutputAspect(vKF, evPixRatio, PrAspR);
							}
						}
					}
					
					float Wd = Math.Abs(vKF0.TopRight.X - vKF0.TopLeft.X);
					float Hg = Math.Abs(vKF0.BottomLeft.Y - vKF0.TopLeft.Y);

					// Pans also run vertically when aspect matching left the width unchanged,
					// including when matching is switched off.
					if (Wd0 == Wd)
					{
						altPan = true;
					}
					
					// Adds a keyframe at the event's end. The zoom runs between the first keyframe
					// and this one.
					VideoMotionKeyframe vKF1 = new VideoMotionKeyframe(evnt.Length);
					vKFs.Add(vKF1);
					int RNum1 = rnd.Next();
					RNum1 = rnd.Next(0, 100);
					float Angle1 = 0;
					// RNum1 lies in 0..99, so rotation happens for roughly PctRotate percent of
					// events, with an angle from 0 to MaxAngle-1.
					if (Rotate && RNum1 <= PctRotate)
					{
						Angle1 = rnd.Next(0, System.Convert.ToInt16(MaxAngle));
					}
					if (ZoomIn)
					{
						vKF1 = vKFs[1];
						c.ScaleKeyframe(vKF1, outPIP, Angle1);
						float Wd1 = Math.Abs(vKF1.TopRight.X - vKF1.TopLeft.X);
						float Hg1 = Math.Abs(vKF1.BottomLeft.Y - vKF1.TopLeft.Y);
						float zoomedSpare;
						float plainSpare;
						if (altPan != false)
						{
							// The spare is half the size lost to the zoom. For example, Wd0=1000
							// and Wd1=800 give zoomedSpare=100, and the pan is then a whole number
							// from 50 to 99.
							zoomedSpare = (Hg0 - Hg1) / 2;
							plainSpare = (Hg0 - Hg) / 2;
						}
						else
						{
							zoomedSpare = (Wd0 - Wd1) / 2;
							plainSpare = (Wd0 - Wd) / 2;
						}
						float zoomedPan = System.Convert.ToSingle(rnd.Next(System.Convert.ToInt16(zoomedSpare / 2), System.Convert.ToInt16(zoomedSpare)));
						float plainPan = System.Convert.ToSingle(rnd.Next(System.Convert.ToInt16(plainSpare / 2), System.Convert.ToInt16(plainSpare))) * -1.0f;
						
						// rnd.Next(1,100) gives 1..99, so both pan directions are flipped on 24 of
						// the 99 values.
						if (rnd.Next(1, 100) < 25)
						{
							zoomedPan = zoomedPan * -1.0f;
							plainPan = plainPan * -1.0f;
						}

						if (doAutoPan == false)
						{
							zoomedPan = 0;
							plainPan = 0;
						}
						c.PanKeyframe(vKF1, zoomedPan, altPan);
						vKF1 = vKFs[0];
						c.PanKeyframe(vKF1, plainPan, altPan);	
					}
					else
					{
						// Zooming out scales the first keyframe instead, and the two pans swap
						// keyframes.
						VideoMotionKeyframe vKF2 = vKFs[0];
						c.ScaleKeyframe(vKF2, outPIP, Angle1);
						float Wd2 = Math.Abs(vKF2.TopRight.X - vKF2.TopLeft.X);
						float Hg2 = Math.Abs(vKF2.BottomLeft.Y - vKF2.TopLeft.Y);
						float zoomedPan;
						float plainPan;
						float zoomedSpare;
						float plainSpare;
						if (altPan != false && doAutoPan != false)
						{
							zoomedSpare = (Hg0 - Hg2) / 2;
							plainSpare = (Hg0 - Hg) / 2;
						}
						else
						{
							zoomedSpare = (Wd0 - Wd2) / 2;
							plainSpare = (Wd0 - Wd) / 2;
						}
						zoomedPan = System.Convert.ToSingle(rnd.Next(System.Convert.ToInt16(zoomedSpare / 2), System.Convert.ToInt16(zoomedSpare)));
						plainPan = System.Convert.ToSingle(rnd.Next(System.Convert.ToInt16(plainSpare / 2), System.Convert.ToInt16(plainSpare))) * -1.0f;
						
						if (rnd.Next(1, 100) < 25)
						{
							zoomedPan = zoomedPan * -1.0f;
							plainPan = plainPan * -1.0f;
						}

						if (doAutoPan == false)
						{
							zoomedPan = 0;
							plainPan = 0;
						}
						c.PanKeyframe(vKF2, zoomedPan, altPan);	
						vKF2 = vKFs[1];
						c.PanKeyframe(vKF2, plainPan, altPan);
					}
					if (zDir == 2 )
					{
						ZoomIn = !ZoomIn;
					}
					if (zDir == 3 )
					{
						// rnd.Next(1,100) gives 1..99, and 50 of those values lead to a zoom in.
						ZoomIn = (rnd.Next(1, 100) >= 50) ;
					}

				}
			}
		}
		
		
		public void Transitions(System.Windows.Forms.ListBox.ObjectCollection AEEffects)
		{
			Random rnd = new Random();
			// Entries are stored from index 1 up, leaving index 0 unused.
			string[] Values = new string[999];
			PlugInNode[] FadeArray = new PlugInNode[999];
			int aCount = 0;
			

			foreach (string itm in AEEffects)
			{
				// Each list item reads as "effect:preset". The added colon means a missing preset
				// leaves an empty one. For example, "Dissolve:Fast" gives the effect "Dissolve"
				// and the preset "Fast".
				string input = itm+":";
				string sEffect="";
				string sPreset="";
				int TermLoc=0;
				bool IsEffect=true;

				while (TermLoc<input.Length)
				{
					if (input.Substring(TermLoc,1)==":")
					{
						IsEffect = false;
					}
					else
					{
						if (IsEffect)
						{
							sEffect=sEffect+input.Substring(TermLoc,1);
						}
						else
						{
							if (input.Substring(TermLoc,1)==":")
							{
								TermLoc = input.Length;
							}
							else
							{
								sPreset=sPreset+input.Substring(TermLoc,1);
							}
						}
					}
					TermLoc++;
				}
				// Names of one character or less are skipped. Other names are looked up among the
				// Vegas transitions by name.
				if (sEffect.Length>1)
				{
					PlugInNode vTrnsn = Vegas.Transitions;
					PlugInNode vPlugInNode = vTrnsn.GetChildByName(sEffect);
					aCount++;
					FadeArray[aCount]=vPlugInNode;
					Values[aCount]=sPreset;
				}
			}
			
			int AETransition = rnd.Next();
			// With no usable entries there is no transition to put on.
			if (aCount < 1)
			{
				return;
			}

			foreach (Track trk in Vegas.Project.Tracks)
			{
				if (trk.IsVideo())
				{
					foreach (TrackEvent evnt in trk.Events)
					{
						if (evnt.Selected)
						{
							// Draws from 90 up to aCount*100+14, then divides by 100, giving about
							// 0 to aCount; results are clamped to 1..aCount.
							AETransition = rnd.Next(90,(aCount * 100) + 15) / 100;
							if (AETransition < 1)
							{
								AETransition = 1;
							}
							// For example, with aCount=3 the draw gives 0..3, and values 90 to 99
							// yield 0, which is raised to 1.
							if (AETransition > aCount)
							{
								AETransition = aCount;
							}
							Effect fProc = new Effect(FadeArray[AETransition]);
			                evnt.FadeIn.Transition = fProc;

							// A preset is applied only when its name is longer than one character.
							if (Values[AETransition].Length>1)
							{
								fProc.Preset = Values[AETransition];
							}
						}
					}
				}
			}
		}
		
		public void Logo(bool doPos, float xPos, float yPos)
		{
			Common c = new Common(Vegas);
			float PrWidth = Vegas.Project.Video.Width;
			
			// Aspect matching runs on the same selection first, so scaling starts from matched
			// keyframes.
			MatchAspect();

			foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
			{
				if (trk.IsVideo())
				{
					foreach (TrackEvent evnt in trk.Events)
					{
						if (evnt.Selected)
						{
							VideoEvent vEvent = (VideoEvent)evnt;
							VideoMotionKeyframes vKFs = vEvent.VideoMotion.Keyframes;
							for(int num = vKFs.Count - 1; num >= 0; num--) 
							{
								VideoMotionKeyframe vKF = vKFs[num];
								float Wd = Math.Abs(vKF.TopRight.X - vKF.TopLeft.X);
								// Keyframe width as a percent of the project width. For example, a
								// 360-wide keyframe in a 720-wide project gives 50.
								float Scale = (Wd/PrWidth) * 100;
								c.ScaleKeyframe(vKF,Scale, 0);
								if (doPos)
								{
									c.PositionImage(vKF, xPos, yPos);
								}
							}
						}
					}
				}
			}
		}
		
		public void MarkerSplit()
		{
			foreach (Sony.Vegas.Marker mrkr in Vegas.Project.Markers )
			{
				
				Timecode Mpos = mrkr.Position;
				foreach (Sony.Vegas.Track trk in Vegas.Project.Tracks)
				{
					// A copy of the list: each split adds an event to the track.
					foreach (TrackEvent evnt in new ArrayList(trk.Events))
					{
						// Only selected events that the marker lies strictly inside are split. For
						// example, an event from 10s to 20s with a marker at 14s is split 4s in.
						if (evnt.Selected && evnt.Start < Mpos && evnt.Start + evnt.Length > Mpos)
						{
							evnt.Split(Mpos - evnt.Start);
						}
					}
				}
			}
		}
		
		public void EventsToMarkers()
		{
			
			Common c = new Common(Vegas);
			// Common is asked for the track named "Current". A null result stops the command.
			Sony.Vegas.Track trk = c.FindTrack("Current");
			if (trk == null)
			{
				MessageBox.Show("No tracks selected");
				return;
			}
			ArrayList arr = new ArrayList(trk.Events);
			int cnt = arr.Count;
			int x=0;
			Timecode ZeroTime= new Timecode("00:00:00:00");
			Timecode Prev=new Timecode("00:00:00:00");
			Timecode Current=new Timecode("00:00:00:00");
			
			foreach (Sony.Vegas.Marker mrkr in Vegas.Project.Markers)
			{
				// Markers are used until every event has been placed.
				if (x>=cnt)
				{
					break;
				}
				Current = mrkr.Position;

				// A marker at time zero is skipped. Each later marker ends one event that starts
				// at the previous marker, and the first event starts at zero.
				if (Current > ZeroTime)
				{
					PlaceImageOnTimeline((TrackEvent) arr[x], Prev, Current);
					Prev = Current;
					x++;
				}
			}
			// Events left over after the markers are laid end to end from the last marker and keep
			// their own lengths. For example, with markers at 5s and 12s and three 4s events, the
			// events run 0–5s, 5–12s and 12–16s.
			if (x<cnt)
			{
				for (int y=x; y<cnt; y++)
				{
					PlaceImageOnTimeline((TrackEvent) arr[y], Prev, Prev+((TrackEvent)arr[y]).Length);
					Prev+=((TrackEvent)arr[y]).Length;
				}
			}
		}
			
		private void PlaceImageOnTimeline(TrackEvent evnt, Timecode prevMark, Timecode currMark)
		{
			// The take offset is saved before the start and length change and written back after,
			// so the same media stays in view.
			Timecode evntOffset = evnt.ActiveTake.Offset;
			evnt.Start = prevMark;
		 	evnt.Length = currMark - prevMark;
		 	evnt.ActiveTake.Offset = evntOffset;
		}
	}
}
