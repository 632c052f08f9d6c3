/*
 * Edits the open Vegas project through the single Vegas handle, which is the only state the
 * methods share; each method builds its own Common helper. SetTracks lays each chosen media file
 * onto camera tracks, and SyncWizard shifts selected events so their sync markers line up and can
 * build the tally, overlay and PIP tracks. MCam then cuts a Master track from those camera tracks,
 * one segment per marker, and picks the source track by matching the first letter of a marker
 * label to the first letter of a track name. TalleyWizard, SetTalley and TallyReset rebuild the
 * MasterTally track from MasterTally2 and stop if either track is missing, so they depend on a
 * prior SyncWizard run. NewCam writes a script and config pair that start the form with a camera
 * argument.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Sony.Vegas;

using Excalibur.PipTwirl;
using Excalibur;


namespace Excalibur.MultiCam
{
    public class MultiCam
    {
		/// <summary>
		/// Project handle that every method reads and edits; it is set once, by the constructor.
		/// </summary>
		private Sony.Vegas.Vegas Vegas;
		public MultiCam( Sony.Vegas.Vegas vegas )
		{
			Vegas = vegas;
		}
		/// <summary>
		/// Builds the Master track in three phases. The first phase can set an END marker, relabel
		/// markers and check them, and it may abort. The second phase walks the markers in order;
		/// at each camera marker it copies the span since the previous marker from the previous
		/// camera's track. The final phase adds the tail segment and the segment at the cursor,
		/// then does the optional cleanup.
		/// </summary>
		public void MCam(string DefaultDissolveBox,bool MCSelArea
			,bool StartAtCursor, bool AltCams
			,string t1,string t2,string t3,string t4
			,bool RemoveMarkers, bool RemPIP, bool MTTakes,bool Consec
			,bool LMark, bool ClearMaster,int DissPos,bool RemTracks)
		{ 
		    Timecode df;
			df = new Timecode(DefaultDissolveBox);
			// Half the entered dissolve length is used throughout, for example "00:00:02:00" gives
			// 2000 ms and then 1000 ms.
			df = new Timecode(df.ToMilliseconds() / 2);
		
			bool setTransition = true;
			bool setMuteTransition = false;
			bool selectVideoTracks = true;
			bool altLeft = true;
			
			// Label of the first camera marker cut after the cursor; near the end it decides how
			// far the segment at the cursor is lengthened.
			string prevDLabel = "";
			
			// Once set, this skips the whole editing phase; only the final UpdateUI still runs.
			bool errorOccurred = false;
		
			Timecode selstart;
			Timecode sellen;
			Timecode selend;
			
			selstart = Vegas.SelectionStart;
			sellen = Vegas.SelectionLength;
			selend = selstart + sellen;
			Timecode savedCursor;
			savedCursor = Vegas.Cursor;
			Timecode cursor = new Timecode("00:00:00:00");
			int cN = 0;
			Marker cmarker = null;
	    	Markers markers = Vegas.Project.Markers;
	    	string priorcam = null;
	    	string cmlabel = null;
	    	Timecode cmlength = null;
	    	string lastPriorCamp = null;
	    	// Becomes true once the END marker is reached, so no later marker starts another
	    	// segment.
	    	bool camstarts = false;
	    	Track ToTrack = null;
	    	TrackEvent Clp = null;
	    	TrackEvent selClp = null;
			// camStart is the position of the marker that sits exactly at the cursor; cmlength is
			// filled in at the next marker as the distance to it.
			Timecode camStart = null;
			Timecode hOff = null;
			Timecode hStar = null;
			// sOff is the marker being visited and sStar is the previous camera marker, so a
			// segment spans sStar to sOff.
			Timecode sOff = null;
			Timecode sStar = null;
			Common helper = new Common( Vegas );
			if (MCSelArea)
			{
				// Anything shorter than one frame counts as no selection.
				if (sellen < Timecode.FromFrames(1))
				{
					MessageBox.Show("No Area was Selected");
					errorOccurred=true;
				}
				else
				{
					int mc = Vegas.Project.Markers.Count;
					bool tempM=false;
					for (int i=0;i<mc;i++)
					{
						double eM;
						
						eM = selstart.ToMilliseconds() + sellen.ToMilliseconds();
						// The difference is negative for any marker before the selection end, so
						// tempM is set when any marker lies at or before the end, or within 0.01
						// ms after it.
						if (markers[i].Position.ToMilliseconds() - eM < 0.01)
						{
							tempM=true;
						}
					}
					if (tempM)
					{
						// In that case END goes one frame past the selection end.
						cmarker = new Marker(selstart + sellen + Timecode.FromFrames(1));
					}
					else
					{
						cmarker = new Marker(selstart + sellen);
					}
					Vegas.Project.Markers.Add(cmarker);
					cmarker.Label = "END";
					Vegas.Cursor = selstart;
					// Forcing StartAtCursor makes the editing phase start at the selection start.
					StartAtCursor=true;
				}
			}
			
			if (!errorOccurred)
			{
			if (AltCams)
			{
				// First, we'll fix the markers if the user said to make them alternate A then B then A then B
				string iAlt;
				string iOpp;
				int fT;
				
				// The first two labels set the pattern and need at least two markers. For example,
				// labels A, B, x, y, z become A, B, A, B, A.
				iAlt = markers[0].Label.ToUpper();
				iOpp = markers[1].Label.ToUpper();
				fT = Vegas.Project.Markers.Count;
				for (int im=2;im<fT;im++)
				{
					if (altLeft)
					{
						markers[im].Label = iAlt;
					}
					else
					{
						markers[im].Label = iOpp;
					}
					altLeft = !altLeft;
				}
				
			}
			if (Consec)
			{
				string prevvLabel = null;
				string vLabel;
				
				
				System.Text.StringBuilder consecutiveMarkers = new System.Text.StringBuilder("Consecutive markers were found at: \n");
				
							
				for (int im=0;im<=Vegas.Project.Markers.Count-1;im++)
					{
						// Empty labels become ">" so that Substring(0,1) has a character to read;
						// ">" markers are skipped as camera cuts later.
						if (markers[im].Label.Length == 0)
						{
							markers[im].Label=">";
						}
						vLabel = markers[im].Label.Substring(0,1).ToUpper();

						// Only the first letter counts, so "A" followed by "Ac" is reported as
						// consecutive.
						if (vLabel==prevvLabel)
						{
							
							consecutiveMarkers.Append(markers[im-1].Position.ToString() + " and " + markers[im].Position.ToString() +"\n");
							errorOccurred=true;
						}
						prevvLabel=vLabel;
					}
				consecutiveMarkers.Append("Is this OK?");
				if (errorOccurred)
				{
					// Answering Yes clears the flag so the edit goes ahead; No leaves it set and
					// nothing is edited.
					System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show(consecutiveMarkers.ToString(),"Duplicates OK?", System.Windows.Forms.MessageBoxButtons.YesNo);
					if (System.Windows.Forms.DialogResult.Yes == answer)
					{
						errorOccurred = false;
					}
					else 
					{
						errorOccurred = true;
					}
				}
			}
			}
			
						
			// Now the main part of the function.
			if (!errorOccurred)
			{
			if (StartAtCursor)
				{
					cursor = Vegas.Cursor;
				}
				else
				{
					cursor = new Timecode("00:00:00:00");
				}
				helper.DeselectAllEvents();
				cN = 0;
				priorcam = null;
				camstarts = false;
				cmlabel = null;
				
				// The camera tracks to cut from are the tracks this helper call leaves selected;
				// the loops below only read selected tracks.
				helper.selectNamedVideoTracks(selectVideoTracks);
				ToTrack = helper.FindTrack("Master");
				// If no Master track exists, one is created at index 0; an existing one is emptied
				// only when ClearMaster is set.
				if (ToTrack == null)
				{
					ToTrack = new VideoTrack(0,"Master");
					Vegas.Project.Tracks.Add(ToTrack);
					ToTrack = helper.FindTrack("Master");
				}
				else if (ClearMaster)
				{
					ToTrack.Events.Clear();
				}
				// Master is deselected so that it is never used as a camera source in the loops
				// below.
				ToTrack.Selected = false;
				Marker firstM = markers[0];
				// A ">" marker at zero gives the events before the first camera marker a marker to
				// fall under.
				if (firstM.Position > new Timecode("00:00:00:00"))
				{
					Marker tempM=new Marker(new Timecode("00:00:00:00"));
					Vegas.Project.Markers.Add(tempM);
					tempM.Label = ">";
				}
				foreach(Track vTrack in Vegas.Project.Tracks)
				{
					if (vTrack.Selected )
					{
						foreach (TrackEvent ltrackEvent in vTrack.Events)
						{
							hOff=null;
							Marker startMarker=null;
							// Keeps the last marker, in collection order, that sits at or before
							// the event's start; its label names the camera that covers the event.
							for (int hold = 0;hold < Vegas.Project.Markers.Count; hold++)
								{
									Marker holdMarker = markers[hold];
									sOff = holdMarker.Position;
									if (sOff <= ltrackEvent.Start)
									{
										hOff=sOff;
										startMarker = holdMarker;
									}
								}
							// Only events that start strictly after their covering marker get a
							// new marker; an event starting exactly on a marker already has one.
							if (hOff < ltrackEvent.Start)
							{
								bool moveOn=false;
								// With StartAtCursor, events that start before the cursor are left
								// alone; a selected area replaces this test with a range check.
								moveOn = !(ltrackEvent.Start < Vegas.Cursor) || !StartAtCursor;
								if (MCSelArea)
								{
									if ((ltrackEvent.Start < selstart) || ltrackEvent.Start > selend)
									{
										moveOn = false;
									} 
									else
									{
										moveOn = true;
									}
								}
								if (moveOn)
								{
									
									Marker BAddM=new Marker(ltrackEvent.Start);
									Vegas.Project.Markers.Add(BAddM);
									// The added marker repeats the camera letter, so the cut
									// carries on onto this event. Longer labels are cut to the
									// letter plus "c", for example "AD" becomes "Ac".
									BAddM.Label=startMarker.Label;
									if (BAddM.Label.Length > 1)
									{
										BAddM.Label = startMarker.Label.Substring(0,1) + "c";
									}
								}
							}
						}
					}
				}
				for (int vMark = 0; vMark < Vegas.Project.Markers.Count; vMark++)
				{
					Marker m = markers[vMark];
					
					sOff = m.Position;
					
					Clp = null;
					// The first marker after the one at the cursor fixes the length of the cursor
					// segment.
					if (cmlength==null && camStart!=null)
					{
						cmlength = sOff - camStart;
					}
					// Timecodes are compared as strings, so only a marker that shows the exact
					// same timecode as the cursor counts.
					if (sOff.ToString()==cursor.ToString())
					{
						cmlabel = markers[vMark].Label;
						camStart = sOff;
						cmlength = null;
					}
					if (markers[vMark].Label.Length == 0)
					{
						markers[vMark].Label=">";
					}
					// Only markers after the cursor start a cut, and ">" markers are passed over.
					if (sOff>cursor && !(camstarts) && !(markers[vMark].Label.Substring(0,1).ToUpper()==">"))
					{
						Vegas.Cursor = sOff;
						lastPriorCamp = markers[vMark].Label;
						if (lastPriorCamp=="END")
						{
							camstarts = true;
						}
						foreach(Track vTrack in Vegas.Project.Tracks)
						{
							// Looks for the event on the previous camera's track, matched by first
							// letter, that spans this marker. Example: with A at 10s and B at 20s,
							// reaching B takes A's event that covers 20s.
							if (vTrack.Selected && ((Clp==null) && (priorcam!=null) && (vTrack.Name.Substring(0,1).ToUpper()==priorcam.Substring(0,1).ToUpper())))
							{
								foreach (TrackEvent ltrackEvent in vTrack.Events)
								{
									if (ltrackEvent.Start <= sOff
										&& ltrackEvent.Start + ltrackEvent.Length >= sOff)
									{
										
										Clp = ltrackEvent;
										hStar = sStar;
										// Continuing the example, the copy starts at 10s and is
										// 10s long.
										hOff = sOff - sStar;
									
						                break;
									}
								}
							}
						}
						if (Clp!=null)
						{
							// The copy in Master becomes Clp, and the PIP, dissolve and transition
							// steps then act on that copy; "B" marks a segment that ends at a
							// marker.
							Clp = helper.DuplicateToMaster(Clp,ToTrack,hStar
						               , hOff);
							helper.RemovePIP (Clp, RemPIP);
							helper.ProcessDissolve(priorcam,Clp,setTransition,setMuteTransition
													,df,DissPos, "B" );
							helper.ProcessTransition( priorcam, Clp, t1, t2, t3, t4 );
						}
						// This marker's camera becomes the source for the segment that the next
						// marker closes.
						priorcam = lastPriorCamp;
						sStar = sOff;
						
						if (cN==0)
						{
							prevDLabel=priorcam;
						}
						cN = cN + 1;
						
					}
				}
				selClp = null;
				// The last camera marker still needs its segment; it runs from sOff to the end of
				// the event on that camera's track that covers sOff.
				if (lastPriorCamp!=null)
				{
					foreach(Track vTrack in Vegas.Project.Tracks)
					{
						if (vTrack.Selected
							&& (vTrack.Name.Substring(0,1).ToUpper()==lastPriorCamp.Substring(0,1).ToUpper()))
						{
							foreach (TrackEvent ltrackEvent in vTrack.Events)
							{
								if (ltrackEvent.Start <= sOff
									&& ltrackEvent.Start + ltrackEvent.Length >= sOff)
								{
									
									selClp = ltrackEvent;
									break;
								}
							}
						}
					}
				}
				if (selClp!=null)
				{
					hStar = sOff;
					// hOff is the rest of the event after sOff. For example, an event that starts
					// at 5s and lasts 60s, with sOff at 50s, gives 15s.
					hOff = selClp.Length - sOff + selClp.Start;
					selClp = helper.DuplicateToMaster(selClp,ToTrack,hStar, hOff);
					helper.RemovePIP (selClp, RemPIP);
					helper.ProcessDissolve(lastPriorCamp,selClp,setTransition,setMuteTransition,df, DissPos, "F");
					helper.ProcessTransition( lastPriorCamp, selClp, t1, t2, t3, t4 );
				}
				selClp = null;
				// The segment that starts exactly at the cursor is handled last, using the camera
				// named by that marker.
				if (cmlabel!=null)
				{
					foreach(Track vTrack in Vegas.Project.Tracks)
					{
						if (vTrack.Selected && (vTrack.Name.Length>0)
							&& (vTrack.Name.Substring(0,1).ToUpper()==cmlabel.Substring(0,1).ToUpper()))
						{
							foreach (TrackEvent ltrackEvent in vTrack.Events)
							{
								if (ltrackEvent.Start <= camStart
									&& ltrackEvent.Start + ltrackEvent.Length >= camStart)
								{
									
									selClp = ltrackEvent;
									break;
								}
							}
						}
					}
				}
				if (selClp!=null)
				{
					// cmlength stays null if no marker follows the cursor marker.
					selClp = helper.DuplicateToMaster(selClp,ToTrack,camStart, cmlength);
					helper.RemovePIP (selClp, RemPIP);
					
					selClp.FadeOut.Length = new Timecode(0);
					// A second character of D, C, A or B is kept as it is; any other label of two
					// or more characters gets D, B or A put in as its second character, as chosen
					// by DissPos 0, 1 or 2.
					if (setTransition && (prevDLabel.Length>1) && !(prevDLabel.ToUpper().Substring(1,1)=="D")
						&& !(prevDLabel.ToUpper().Substring(1,1)=="C") && !(prevDLabel.ToUpper().Substring(1,1)=="A")
						 && !(prevDLabel.ToUpper().Substring(1,1)=="B"))
						{
						switch(DissPos)
						{
							case 0:
								prevDLabel = prevDLabel.Substring(0,1) + "D" + prevDLabel.Substring(1);
								break;
							case 1:
								prevDLabel = prevDLabel.Substring(0,1) + "B" + prevDLabel.Substring(1);
								break;
							case 2:
								prevDLabel = prevDLabel.Substring(0,1) + "A" + prevDLabel.Substring(1);
								break;
						}
						
					}
					if (setMuteTransition)
					{
						if (prevDLabel.Length > 1)
						{
							switch(DissPos)
							{
								case 0:
									prevDLabel = prevDLabel.Substring(0,1) + "D" + prevDLabel.Substring(1);
									break;
								case 1:
									prevDLabel = prevDLabel.Substring(0,1) + "B" + prevDLabel.Substring(1);
									break;
								case 2:
									prevDLabel = prevDLabel.Substring(0,1) + "A" + prevDLabel.Substring(1);
									break;
							}
						}
						else 
						{
							prevDLabel = prevDLabel.Substring(0,1) + "C";
						}
					}
					// D adds one dissolve length to the segment, and A adds two. Example: with df
					// at 1000 ms and a 10000 ms clip, "BD" gives 11000 ms and "BA" gives 12000 ms.
					if (prevDLabel.Length > 1)
					{
						if (prevDLabel.ToUpper().Substring(1,1)=="D" || prevDLabel.ToUpper().Substring(1,1)=="A")
						{
							double sA;
							double lA;
							double dA;
							Timecode e;
							
							sA = selClp.Start.ToMilliseconds();
							lA = selClp.Length.ToMilliseconds();
							dA = 0;
							e = df;
							dA = e.ToMilliseconds();
							// Text after the two marker letters is read as a timecode and halved.
							// For example, "BD00:00:04:00" adds 2000 ms.
							if (prevDLabel.Length>2 && (prevDLabel.Substring(2) != ""))
							{
								e = new Timecode(prevDLabel.Substring(2));
								dA = e.ToMilliseconds()/2;
								e = new Timecode (dA);
							}
							sA = selClp.Start.ToMilliseconds();
							lA = selClp.Length.ToMilliseconds();
							lA = lA + dA;
							if (prevDLabel.ToUpper().Substring(1,1)=="A")
							{
								lA = lA + dA;
							}
							selClp.AdjustStartLength (new Timecode(sA),new Timecode (lA),true);
						}
					}
					
				}
				if (MTTakes)
				{
					helper.AddMCTakes(ToTrack, cursor);
				}
				if(RemoveMarkers)
				{
					helper.RemoveExtraMarkers(LMark);
				}
				// The cursor goes back to where cutting began.
				Vegas.Cursor = cursor;
				Vegas.UpdateUI();
				if (MCSelArea)
				{
					// The temporary END marker from the selected area is removed.
					Vegas.Project.Markers.Remove(cmarker);
				}
					MessageBox.Show("Multi-Cam complete! " + cN + " edits.");
							
				// Each helper track that is found is emptied and then removed from the project.
				if (RemTracks)
				{
					ToTrack = helper.FindTrack("MasterTally2");
					if (ToTrack != null)
					{
						ToTrack.Events.Clear();
						Vegas.Project.Tracks.Remove(ToTrack);
					}
					ToTrack = helper.FindTrack("MasterTally");
					if (ToTrack != null)
					{
						ToTrack.Events.Clear();
						Vegas.Project.Tracks.Remove(ToTrack);
					}
					ToTrack = helper.FindTrack("MasterOverlay");
					if (ToTrack != null)
					{
						ToTrack.Events.Clear();
						Vegas.Project.Tracks.Remove(ToTrack);
					}
					ToTrack = helper.FindTrack("MasterPIP");
					if (ToTrack != null)
					{
						ToTrack.Events.Clear();
						Vegas.Project.Tracks.Remove(ToTrack);
					}
				}
			}
			Vegas.UpdateUI();
		}
		/// <summary>
		/// Lines up the events that are selected, or all events when SAutoSel is set. For each
		/// camera, its "?S" marker is aligned with the latest such marker, and then everything is
		/// shifted so that the earliest selected start lands at the SYNC point. Depending on the
		/// flags, it then builds the tally and PIP wall, the overlay image and a rendered PIP
		/// track.
		/// </summary>
		public void SyncWizard(bool AutoPIP, int AutoPIPSize
			,bool SAutoSel, bool ISA,bool AddOverlay,string ScriptFile,string TColor
			,bool addVol,bool MM, bool RenderPIP,Renderer FullVRenderer, RenderTemplate FullVTemplate
			)
		{
			Common helper = new Common( Vegas );
			bool AutoSel = true;
			Timecode zero = new Timecode("00:00:00:00");
			// TSize is the number of wall cells per side: 9 gives 3, 16 gives 4, 25 gives 5, and
			// any other size gives 2.
			string TSize = "2";
			
			if (AutoPIPSize==9)
			{
				TSize = "3";
			}
			if (AutoPIPSize==16)
			{
				TSize = "4";
			}
			if (AutoPIPSize==25)
			{
				TSize = "5";
			}
			if (SAutoSel)
			{
				helper.SelectAllEvents();
			}
			Timecode firstsync = zero;
			Timecode lastsync = zero;
			Markers wallmarkers = Vegas.Project.Markers;

			// Labels shorter than two characters become two spaces, so the Substring(1,1) calls
			// below can read a second character. firstsync ends as the latest position among the
			// "?S" markers.
			for (int i = Vegas.Project.Markers.Count - 1; i >= 0; i--)
			{
				Marker m = wallmarkers[i];
				if (m.Label.Length < 2 || m.Label == null)
				{ m.Label = "  "; }
				if (m.Label.ToUpper() == "SYNC")
				{
					lastsync = m.Position;
				}
				else if ((m.Label.ToUpper().Substring(1, 1) == "S") && (m.Position > firstsync))
				{
					firstsync = m.Position;
				}
			}
			Markers commandmarkers = Vegas.Project.CommandMarkers;
			Timecode sync = zero;
			// Only the command marker met first in this reverse walk sets sync, as long as it is
			// not at zero, and it then overrides the SYNC marker's lastsync.
			for (int i = Vegas.Project.CommandMarkers.Count - 1; i >= 0; i--)
			{
				Marker cm = commandmarkers[i];
				if (sync == zero)
				{
					sync = cm.Position;
					lastsync = sync;
				}
			}
			for (int i = Vegas.Project.Markers.Count - 1; i >= 0; i--)
			{
				Marker m = wallmarkers[i];

				if (m.Label.ToUpper().Substring(1, 1) == "S")
				{
					Timecode mP = m.Position;
					string mL = m.Label.ToUpper();
					if (mL.Length < 2 || mL == null) { mL = "  "; }

					// Example: "AS" at 12s and "BS" at 15s give a firstsync of 15s, so the
					// selected events on track A move 3s later.
					if (mP < firstsync)
				{

					foreach (Track t in Vegas.Project.Tracks)
					{
						if (t.Name != null && t.Name.Length > 0
							&& t.Name.Substring(0, 1).ToUpper() == mL.Substring(0, 1))
						{
							foreach (TrackEvent ev in t.Events)
							{
								if (t.Name == " ")
								{
									ev.Selected = false;
									t.Selected = false;
								}
								if (ev.Selected )
								{
									Take vTake = ev.ActiveTake;
									Timecode tOffset = vTake.Offset;
									// The take offset is read before the move and written back
									// afterwards, so the event moves along the timeline and keeps
									// the same media offset.
									ev.Start = ev.Start + firstsync - mP;
									vTake.Offset = tOffset;
								}

							}

						}
					}
				}
				}
			}

			// hZero becomes the earlier of firstsync and the earliest selected event start.
			Timecode hZero = firstsync;

			foreach (Track t in Vegas.Project.Tracks)
			{
				foreach (TrackEvent ev in t.Events)
				{
					if (t.IsAudio())
					{
						// Only audio tracks that hold at least one event are reached here, because
						// the envelope check sits inside the event loop.
						if (addVol)
						{
							Envelope e = helper.FindEnvelope(t, EnvelopeType.Volume);
							if (e == null)
							{
								e = new Envelope(EnvelopeType.Volume);

								t.Envelopes.Add(e);
							}
						}
					}

					if (ev.Selected && ev.Start < hZero)
					{

						hZero = ev.Start;
					}
				}
			}
			foreach (Track t in Vegas.Project.Tracks)
			{
				foreach (TrackEvent ev in t.Events)
				{
					if (ev.Selected)
					{

						Take vTake = ev.ActiveTake;
						Timecode tOffset = vTake.Offset;
						// Example: with hZero at 2s and lastsync at 0, every selected event moves
						// 2s earlier.
						ev.Start = ev.Start - hZero + lastsync;
						vTake.Offset = tOffset;
					}
				}
			}
					
			if (AutoPIP)
			{
				helper.selectNamedVideoTracks(true);
				// MasterTally2 is created at index 999 before MakeWall runs; MasterTally is
				// created at index 0 afterwards if it is still missing.
				Track zapTrack = helper.FindTrack("MasterTally2");
				if (zapTrack == null)
				{
					zapTrack = new VideoTrack(999, "MasterTally2");
					Vegas.Project.Tracks.Add(zapTrack);
				}
				
				PipTwirl.PipTwirl LCMix = new global::Excalibur.PipTwirl.PipTwirl( Vegas );
				LCMix.MakeWall(TSize,TSize,false,0,ISA,true,true,ScriptFile,TColor,MM);
				zapTrack = helper.FindTrack("MasterTally");
				if (zapTrack == null)
				{
					zapTrack = new VideoTrack(0, "MasterTally");
					Vegas.Project.Tracks.Add(zapTrack);
				}
			}
			if (AddOverlay)
			{
				Track xTrack = helper.FindTrack("MasterOverlay");
				if (xTrack == null)
				{
					xTrack = new VideoTrack(1, "MasterOverlay");
					Vegas.Project.Tracks.Add(xTrack);
				}
				Media md = null;
				// The overlay image is picked from the script's directory by grid size; for size 9
				// with ISA set, "9b.png" is used.
				if (AutoPIPSize == 4)
				{
					md = new Media(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "4.png"));
				}
				if (AutoPIPSize == 9)
				{
					if (ISA)
					{
						md = new Media(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "9b.png"));
					}
					else
					{
						md = new Media(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "9.png"));
					}
				}
				if (AutoPIPSize == 16)
				{
					md = new Media(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "16.png"));
				}
				if (AutoPIPSize == 25)
				{
					md = new Media(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "25.png"));
				}
				MediaStream mst = md.Streams[0];

				// The overlay event runs from zero to the current project length.
				VideoEvent vE = new VideoEvent(new Timecode(0), Vegas.Project.Length);
				xTrack.Events.Add(vE);
				Take takeX = new Take(mst);
				vE.Takes.Add(takeX);
			}
			if (AutoSel)
			{
				// All sync markers, "?S" and "SYNC", are removed once the events have been moved.
				for (int i = Vegas.Project.Markers.Count - 1; i >= 0; i--)
				{
					Marker m = wallmarkers[i];
					string mL;
					mL = m.Label;
					if (mL.Length < 1 || mL == null)
					{
						mL = "  ";
					}
					if (mL.ToUpper().Substring (1,1) == "S" || (mL.ToUpper() == "SYNC"))
					{
						Vegas.Project.Markers.Remove(m);
					}
				}
				helper.DeselectAllEvents();
				Vegas.UpdateUI();

				if (RenderPIP)
				{
					string TempRenderPath = Vegas.TemporaryFilesPath + "MC-PIPView" + FullVRenderer.FileExtension.Substring(1,4);
					// The whole project is rendered to a temporary file, which is then placed on a
					// new MasterPIP track directly after MasterTally.
					helper.DoRender(TempRenderPath, FullVRenderer, FullVTemplate, new Timecode("00:00:00:00"), Vegas.Project.Length, false, false);

					Track finalT = helper.FindTrack("MasterTally");

					Track PIPt = new VideoTrack(finalT.Index +1, "MasterPIP");
					Vegas.Project.Tracks.Add(PIPt);
					Media doc = new Media(TempRenderPath);
					MediaStream newmedia = doc.Streams.GetItemByMediaType(Sony.Vegas.MediaType.Video, 0);
					if (newmedia != null)
					{
						VideoEvent videoEvent = new VideoEvent(new Timecode(0), newmedia.Length);
						PIPt.Events.Add(videoEvent);
						Take vTake = new Take(newmedia);
						videoEvent.Takes.Add(vTake);
					}
				}
			}
		}
		/// <summary>
		/// Puts each chosen file on its own camera tracks, video and audio, and groups the two
		/// events when both exist. With CamNames, files that share a first letter go onto one track
		/// one after another; otherwise each file gets new tracks named by its order.
		/// </summary>
		public void SetTracks( ListBox.SelectedObjectCollection filearray, Boolean CamNames)
		{
			Common helper = new Common( Vegas );
			int Camctr = 0;
			string CamPic = "";
			TrackEvent EV = null;
			TrackEvent AEV = null;
			Timecode disStart = new Timecode(0);
			string[] arraycams;
			string[] arraync;
			
			arraycams = new string[]{"1","2","3","4","5","6","7","8","9","A","B","C","D","E","F","G"};
			arraync = new string[]{"A","B","C","D","E","F","G","H","I","J","K","L","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};
			Track VideoCamTrack =  null;
			Track AudioCamTrack = null;
			
			foreach( string file in filearray)
			{
				// Up to 16 files are named 1 to 9 and then A to G; more files use the letter list
				// instead.
				if (filearray.Count > 16 )
				{
					CamPic = arraync[Camctr];
				}
				else
				{
					CamPic = arraycams[Camctr];
				}
				
				Media mdoc = new Media( file );

				AEV = null;
				EV = null;
				
				MediaStream audioStream = mdoc.Streams.GetItemByMediaType(Sony.Vegas.MediaType.Audio , 0);
				MediaStream vcamStream = mdoc.Streams.GetItemByMediaType(Sony.Vegas.MediaType.Video , 0);
				// The track name is the first letter of the file name, for example "A001" and
				// "A002" both go to track "A".
				if (CamNames)
				{
					string Temp;
					Temp = System.IO.Path.GetFileNameWithoutExtension( file ).Substring(0,1);

					if (vcamStream != null)
					{
						


						VideoCamTrack = helper.FindTrackType (Temp, true);
						if (VideoCamTrack == null)
						{
							VideoCamTrack = new VideoTrack(999,Temp);
							Vegas.Project.Tracks.Add(VideoCamTrack);
						}
						// A new event starts at the current end of the track, so a second file
						// from the same camera follows the first with no gap.
						EV = new VideoEvent(VideoCamTrack.Length,vcamStream.Length);
						VideoCamTrack.Events.Add(EV);
					}
					if (audioStream != null)
					{
						AudioCamTrack = helper.FindTrackType (Temp,false);
						if (AudioCamTrack == null)
						{
							AudioCamTrack = new AudioTrack(999,Temp);
							Vegas.Project.Tracks.Add(AudioCamTrack);
						}
						AEV =  new AudioEvent(AudioCamTrack.Length, audioStream.Length);
						AudioCamTrack.Events.Add(AEV);
					}

				}
				else
				// To get camera tracks in order
				{
					if (vcamStream != null)
					{
						VideoCamTrack =  new VideoTrack(999,CamPic);
						Vegas.Project.Tracks.Add(VideoCamTrack);
						EV = new VideoEvent(VideoCamTrack.Length,vcamStream.Length);
						VideoCamTrack.Events.Add(EV);
					}
					if (audioStream != null)
					{
						AudioCamTrack =  new AudioTrack(999,CamPic);
						Vegas.Project.Tracks.Add(AudioCamTrack);
					
						AEV =  new AudioEvent(AudioCamTrack.Length, audioStream.Length);
						AudioCamTrack.Events.Add(AEV);
					}
				}
				// Grouping keeps the video and audio of one file moving together.
				if (EV != null && AEV != null)
				{
					TrackEventGroup lGroup = new TrackEventGroup();
					Vegas.Project.Groups.Add(lGroup);
					lGroup.Add(EV);
					lGroup.Add(AEV);
				}
				{
				
					Take activeCHTake = null;
					if (AEV != null)
					{
						activeCHTake = new Take(audioStream);
						AEV.Takes.Add(activeCHTake);
					}
					if (EV != null)
					{
						activeCHTake = new Take(vcamStream);
						EV.Takes.Add(activeCHTake);
					}
				}
				Camctr = Camctr + 1;
				// 24 is the last index of the letter list, so every file after the 25th reuses its
				// last letter.
				if (Camctr > 24 )
						{
							Camctr = 24;
						}
			}
		}
		/// <summary>
		/// Empties MasterTally and then rebuilds it marker by marker from MasterTally2, using half
		/// the entered dissolve length. It shows a message and stops if either track is missing.
		/// </summary>
		public void TalleyWizard(string DefDisLenText, int DissPos)
		{
			Timecode df;
			df = new Timecode(DefDisLenText);
			df = new Timecode(df.ToMilliseconds() / 2);
              Track MasterTrack = null;
              Track MT2Track = null;
			  foreach(Track tside in Vegas.Project.Tracks)
				  {
				  if (tside.Name == "MasterTally")
					  {
					  MasterTrack = tside;
					  }
				  if (tside.Name == "MasterTally2")
				  {
				  MT2Track = tside;
				  }
				  }
			  if (MasterTrack == null)
			  {
				  MessageBox.Show("The MasterTally track could not be found. Syncing must not have been done using Sync Media or the track was deleted.");
				  return;
			  }
			  if (MT2Track == null)
			  {
				  MessageBox.Show("The MasterTally2 track could not be found. Syncing must not have been done using Sync Media or the track was deleted.");
				  return;
			  }
        foreach (Track tside in Vegas.Project.Tracks)
            {
                if (tside.Name == "MasterTally")
                {
                    tside.Events.Clear();
                    break;
                }
            }
			Markers markers = Vegas.Project.Markers;
			for (int im = 0;im <= Vegas.Project.Markers.Count-1; im++)
				{
				Marker s = markers[im];
				Timecode mp = s.Position;
				string ml = s.Label;
				if (ml.Length < 1)
					{
					ml = ">";
					}
				// Markers that start with ">", or that were empty, do not change the tally.
				if (ml.Substring(0,1) != ">")
						{
							SetTalley2( mp, ml, df, DissPos,MasterTrack,MT2Track);
						}
					
                }
        }
		/// <summary>
		/// Cuts MasterTally at currMark and drops the part after the cut. It then copies in the
		/// MasterTally2 event whose name starts with the marker's letter, running from currMark to
		/// the project end. When called in marker order, each later marker cuts off the tail of the
		/// previous copy. Example: A at 0s, B at 10s and a 60s project give A from 0s to 10s and B
		/// from 10s to 60s.
		/// </summary>
		public void SetTalley2( Timecode currMark, string currMText, Timecode DefDisLen, int DissPos, Track MTtrack,Track MT2track)
        {
			Common helper = new Common( Vegas );
            if (currMText.Length < 1)
            {
                currMText = ">";
            }
			// A marker closer to zero than one dissolve length gets no dissolve.
			if (currMark < DefDisLen)
			{
				DefDisLen = new Timecode("00:00:00:00");
			}
				// Events are scanned from the last one back, and only the first event that spans
				// currMark is split.
				for (int i = MTtrack.Events.Count - 1; i >= 0; i--)
                {
					TrackEvent ltrackEvent = MTtrack.Events[i];
                    if (ltrackEvent.Start <= currMark
                           && ltrackEvent.Start + ltrackEvent.Length >= currMark)
                    {
                        Timecode tcAdjust = currMark - ltrackEvent.Start;
                        ltrackEvent.Split(tcAdjust);
                        break;
                    }
				}
				Timecode CutT = Vegas.Project.Length;
				TrackEvent CutD;
                // This removes the right half of the split, which is the piece that starts exactly
                // at currMark.
                for (int i = MTtrack.Events.Count - 1; i >= 0; i--)
                {
					TrackEvent ltrackEvent = MTtrack.Events[i];
					if (ltrackEvent.Start.ToMilliseconds() == currMark.ToMilliseconds())
					{
						MTtrack.Events.Remove(ltrackEvent);
						break;
					}
                }
				foreach (TrackEvent ltrackEvent in MT2track.Events)
                {
					if (ltrackEvent.Name.Substring(0,1).ToUpper()==currMText.Substring(0,1).ToUpper())
					{
						CutD=ltrackEvent.Copy(MTtrack,currMark);
						CutD.Length = CutT - currMark;
						helper.ProcessDissolve(currMText,CutD,true, false, DefDisLen, DissPos," ");
						break;
					}
				} 
		}
		/// <summary>
		/// Works like SetTalley2 for a single marker, but finds the tally tracks itself and ends
		/// the new copy where the next existing event begins.
		/// </summary>
		public void SetTalley( Timecode currMark, string currMText, Timecode DefDisLen, int DissPos)
        {
			Common helper = new Common( Vegas );
            if (currMText.Length < 1)
            {
                currMText = ">";
            }
			if (currMark < DefDisLen)
			{
				DefDisLen = new Timecode("00:00:00:00");
			}
            Track MasterTrack = null;
            Track MT2Track =  null;

            foreach(Track tside in Vegas.Project.Tracks)
				  {
				  if (tside.Name == "MasterTally")
					  {
					  MasterTrack = tside;
					  }
				  if (tside.Name == "MasterTally2")
				  {
				  MT2Track = tside;
				  }
				  }
			  if (MasterTrack == null)
			  {
				  MessageBox.Show("The MasterTally track could not be found. Syncing must not have been done using Sync Media or the track was deleted.");
				  return;
			  }
			  if (MT2Track == null)
			  {
				  MessageBox.Show("The MasterTally2 track could not be found. Syncing must not have been done using Sync Media or the track was deleted.");
				  return;
			  }

                for (int i = MasterTrack.Events.Count - 1; i >= 0; i--)
                    {
                        TrackEvent ltrackEvent = MasterTrack.Events[i];
                        if (ltrackEvent.Start <= currMark
                               && ltrackEvent.Start + ltrackEvent.Length >= currMark)
                        {
                            Timecode tcAdjust = currMark - ltrackEvent.Start;
                            ltrackEvent.Split(tcAdjust);
                            break;
                        }
   				}
                Timecode aCutT = Vegas.Project.Length;
                bool aFoundIt = false;

                foreach (TrackEvent ltrackEvent in new System.Collections.ArrayList(MasterTrack.Events))
                {
                    // The copy runs only up to the next event after the removed one, or to the
                    // project end if there is none. A copy of the list is walked, since the
                    // removal below changes the track's own.
                    if (aFoundIt) { aCutT = ltrackEvent.Start; break; }
                    if (ltrackEvent.Start.ToMilliseconds() == currMark.ToMilliseconds())
                    {
                        MasterTrack.Events.Remove(ltrackEvent);
                        aFoundIt = true;
                    }
                }
				TrackEvent CutD;
				foreach (TrackEvent ltrackEvent in MT2Track.Events)
                {
					if (ltrackEvent.Name.Substring(0,1).ToUpper()==currMText.Substring(0,1).ToUpper())
					{
						CutD=ltrackEvent.Copy(MasterTrack,currMark);
						CutD.Length = aCutT - currMark;
						helper.ProcessDissolve(currMText,CutD,true, false, DefDisLen, DissPos," ");
						break;
					}
				}
		}
		/// <summary>
		/// Replaces each MasterTally2 event's take with a take of the TColor media, then rebuilds
		/// MasterTally through TalleyWizard. It needs MasterTally2 to exist.
		/// </summary>
		public void TallyReset(string TColor
			,string ScriptFile, string DefDisLenText, int DissPos)
		{
			Common helper = new Common( Vegas );
			Track T2 = helper.FindTrack("MasterTally2");
			if (T2 == null)
			{
				MessageBox.Show("Sync has not yet been run so there is nothing to reset.");
				return;
			}
			string VidFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), TColor);
			if (!System.IO.File.Exists(VidFile))
			{
				// If TColor is not in the script's directory, it is looked for two directory
				// levels above that directory.
				VidFile = System.IO.Path.GetDirectoryName(ScriptFile);
				VidFile = System.IO.Path.GetDirectoryName(VidFile);
				VidFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(VidFile), TColor);
			}
			Media TallyMedia = new Media(VidFile);

			MediaStream TallyMediaStream = TallyMedia.Streams[0];
			foreach (TrackEvent t2Event in T2.Events)
			{
				// Each event on MasterTally2 must be a VideoEvent, or the cast fails.
				VideoEvent t2video = (VideoEvent)t2Event;
				Take def = new Take(TallyMediaStream);
				Take prev = t2video.Takes[0];
				// The new take is added before the old first take is removed.
				t2video.Takes.Add(def);
				t2video.Takes.Remove(prev);
			}
			TalleyWizard(DefDisLenText,DissPos);
		}	
		/// <summary>
		/// Writes a JScript launcher and its .config into the "Cams" folder next to the script,
		/// overwriting any existing files.
		/// </summary>
		public void NewCam( string CamName, string ScriptFile )
		{
			string cName = "";
			// Maps the shifted digit keys to digits and characters not allowed in file names to
			// "-". For example, "!/x" gives the file "Cam1-x.js".
			for (int i=0;i<CamName.Length;i++)
			{
				switch (CamName.Substring(i,1))
				{
					case "!":
						cName = cName + "1";
						break;
					case "@":
						cName = cName + "2";
						break;
					case "#":
						cName = cName + "3";
						break;
					case "$":
						cName = cName + "4";
						break;
					case "%":
						cName = cName + "5";
						break;
					case "^":
						cName = cName + "6";
						break;
					case "&":
						cName = cName + "7";
						break;
					case "*":
						cName = cName + "8";
						break;
					case ":":
						cName = cName + "-";
						break;	
					case ";":
						cName = cName + "-";
						break;
					case "?":
						cName = cName + "-";
						break;
					case "/":
						cName = cName + "-";
						break;
					case "\\":
						cName = cName + "-";
						break;
					case "|":
						cName = cName + "-";
						break;
					default:
						cName = cName + CamName.Substring(i,1);
						break;
				}
			}
			string macFileName;
			macFileName = "Cam" + cName + ".js";
			string macConfigFileName;
			macConfigFileName = macFileName + ".config";
			string macFilesDir;
			macFilesDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ScriptFile), "Cams");
			string macFileFqn;
			macFileFqn = Path.Combine(macFilesDir, macFileName);
			string macConfigFileFqn;
			macConfigFileFqn = Path.Combine(macFilesDir, macConfigFileName);
			FileStream FileStreamFile;
			
			StreamWriter Filewriter;
			
			FileStreamFile = new FileStream(macFileFqn, FileMode.Create);
			Filewriter = new StreamWriter(FileStreamFile);
			Filewriter.WriteLine("import System;");
			Filewriter.WriteLine("import System.Windows.Forms;");
			Filewriter.WriteLine("import QuanoDor.VUExcal;");
			Filewriter.WriteLine("");
			Filewriter.WriteLine("try");
			Filewriter.WriteLine("{");
			Filewriter.WriteLine("  Main.Start(Vegas, ScriptFile);");
			Filewriter.WriteLine("}");
			Filewriter.WriteLine("catch (e)");
			Filewriter.WriteLine("{");
			Filewriter.WriteLine("  MessageBox.Show(\"JScript: \" + e.ToString() );");
			Filewriter.WriteLine("}");
			Filewriter.Close();
			FileStreamFile.Close();
			FileStreamFile = new FileStream(macConfigFileFqn, FileMode.Create);
			Filewriter = new StreamWriter(FileStreamFile);
			Filewriter.WriteLine("<?xml version=\"1.0\"?>");
			Filewriter.WriteLine("<ScriptSettings>");
			Filewriter.WriteLine("  <AssemblyReference IsLocal=\"true\">..\\ExVegasUtils.dll</AssemblyReference>");
			// Args carry the camera name as entered, not the mapped file-name form.
			Filewriter.WriteLine("  <EntryPoint Type=\"Excalibur.MultiCam.MultiCamForm\" Settings=\"..\\Excalibur.js\" Assembly=\"..\\Excalibur.dll\" Args=\"CAM" + CamName + "\" />");
			Filewriter.WriteLine("</ScriptSettings>");
			Filewriter.Close();
			FileStreamFile.Close();
		}	
	}
}
