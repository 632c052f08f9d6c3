/*
 * Applies repair and maintenance edits to the open Vegas project, mostly to the currently selected
 * events, to markers or to the media pool. RepairTools holds only the Vegas instance given to its
 * constructor, so its methods can be called in any order. ConfigInfo stores the options these
 * methods take, under the RepairMaint settings section. SVWizard saves timestamped copies of the
 * project. ReplaceFrameWizard and Stitch split and trim events around single frames. FindWizard
 * and OrphanWizard build new events from unused media or from the other stream of a selected
 * event's media.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections;

using Sony.Vegas;
using QuanoDor.Controls.EntryPoint;

namespace Excalibur.RepairMaint
{
	/// <summary>
	/// Persisted options whose names match the parameters of SVWizard, ReplaceFrameWizard,
	/// FindWizard and Smooth; the field initializers give the starting values.
	/// </summary>
	internal class ConfigInfo : SettingsBase
	{
		public bool SVYear = true;
		public bool SVMonth = true;
		public bool SVDay = true;
		public bool SVHour = true;
		public bool SVMin = true;
		public bool SVSec = true;
		public bool SVAmPm = false;
		/// <summary>
		/// Joined to the copy's file name with no separator added, so it should end in a directory
		/// separator, as this default does.
		/// </summary>
		public string txtEmerDir = "C:\\";
		public bool RFPrev = true;
		public bool RFNext = false;
		public string txtSVNote = "";
		public bool FTrack = true;
		public bool FBin = false;
		public float txtSmooth = 0.0f;

		/// <summary>
		/// Registers these values under the "RepairMaint" section of the given manager.
		/// </summary>
		internal ConfigInfo(SettingsManager manager) : base(manager, "RepairMaint") {
		}
	}

	public class RepairTools
	{
		/// <summary>
		/// The host application; every method reads and edits Vegas.Project through it.
		/// </summary>
		private Vegas Vegas;

		public RepairTools(Vegas vegas) {Vegas = vegas;}
	
		/// <summary>
		/// Removes all From all selected Video events
		/// </summary> 
		public void RemAllEffects()
		{
			foreach(Track track in Vegas.Project.Tracks)
			{
				foreach(TrackEvent evnt in track.Events)
				{
					if(evnt.Selected && evnt.IsVideo()) {
						// Effects are removed from the last index down, so each removal leaves the
						// lower indices unchanged; the cast relies on the IsVideo check.
						VideoEvent vid = evnt as VideoEvent;
						//remove effects
						for(int i = vid.Effects.Count-1;i>=0;i--) {
							vid.Effects.Remove(vid.Effects[i]);
						}
					}
				}
			} 

			// update the screen
			Vegas.UpdateUI();
		}
		/// <summary>
		/// Removes all transitions From selected video events
		/// </summary>
		public void RemTrans() {
			foreach(Track track in Vegas.Project.Tracks) {
				foreach(TrackEvent evnt in track.Events) {
					if(evnt.Selected && evnt.IsVideo()) {
						// Clears the transition on both edges of each selected video event.
						evnt.FadeIn.RemoveTransition();
						evnt.FadeOut.RemoveTransition();
					}
				} 
			}
			Vegas.UpdateUI();
		}
		/// <summary>
		/// Removes and linearizes all Pan/Crop keyframes of selected video events
		/// </summary>
		public void RemPanCrop() {
			foreach(Track track in Vegas.Project.Tracks) {
				foreach(TrackEvent evnt in track.Events) {
					if(evnt.Selected && evnt.IsVideo()) {
						VideoEvent vid = evnt as VideoEvent;
						VideoMotionKeyframes keyframes = vid.VideoMotion.Keyframes;
						// Keyframes are removed backwards for the same index reason as in
						// RemAllEffects.
						for(int i = keyframes.Count-1; i >= 0; i--) {
							keyframes.Remove(keyframes[i]);
						}
						// Leaves the event with exactly one keyframe at its start, built with the
						// constructor's defaults.
						keyframes.Add(new VideoMotionKeyframe(new Timecode(0)));
					} 
				}
			} 
			Vegas.UpdateUI();
		}
		/// <summary>
		/// Sets up a save worthy versioning system
		/// </summary>
		public void SVWizard(bool svYR, bool svMON, bool svDAY, bool svHR, bool svMIN, bool svSEC, bool ampm, string EmerDir, string SVNote) {
			// Null until the project has been saved once, which the check below refuses.
			string destVeg = Vegas.Project.FilePath;
			string AmPm = "AM";							// set up AM/PM

			if(destVeg == null) {
				MessageBox.Show("Please save this project before running this script");
				return;
			}

			// Drops the last four characters, the ".veg" extension, so show.veg gives show with
			// its directory kept.
			string saveName = destVeg.Substring(0, destVeg.Length-4);
			DateTime Now = DateTime.Now;

			// Each enabled part appends its separator only when a later part is also enabled, so
			// no trailing dash or dot is left; date parts use "-" and time parts use ".".
			if(svYR || svMON || svDAY || svHR || svMIN || svSEC) saveName += "-";	// seperate title from following numbers

			if(svYR) {								// year - month - day
				saveName += ""+Now.Year;
				if(svMON || svDAY || svHR || svMIN || svSEC) saveName += "-";
			}	
			// format the month to preserve sorting
			if(svMON) {
				// Zero-padding to two digits keeps names sorting by time, e.g. month 3 gives "03".
				if(Now.Month < 10) saveName += "0";
				saveName += ""+Now.Month;
				if(svDAY || svHR || svMIN || svSEC) saveName += "-";
			}
			if(svDAY) {
				if(Now.Day < 10) saveName += "0";
				saveName += ""+Now.Day;
				if(svHR || svMIN || svSEC) saveName += "-";
			}
				
			int hours = Now.Hour;							// hour - min - sec
			if(ampm && hours >= 12) {						// if we want AM/PM and it is noon or later it is PM; from 13 on subtract 12
				if(hours > 12) hours -= 12;
				AmPm = "PM";
			}

			int min = Now.Minute;
			int sec = Now.Second;
			
			// format hours
			if(svHR) {
				if(hours < 10) saveName += "0";
				saveName += ""+hours;
				if(svMIN || svSEC) saveName += ".";
			}
			
			if(svMIN) {
				if(min < 10) saveName += "0";
				saveName += ""+min;
				if(  svSEC) saveName += ".";
			}
			
			if(svSEC) {
				if(sec < 10) saveName += "0";
				saveName += ""+sec;
			}

			// With only hour, minute and second set at 14:05:09 and ampm on, show.veg becomes
			// show-02.05.09PM before any note or extension.
			if(ampm) saveName += AmPm;

			// SVNote must not be null; a non-empty note follows an underscore.
			if(SVNote.Length>0) {
				saveName += "_";
				saveName += SVNote;
			}

			saveName += ".veg";

			if(EmerDir != null && EmerDir != "") {
				// The extra copy under EmerDir uses only the file-name part of the timestamped
				// path.
				StringBuilder saveBuilder = new StringBuilder(EmerDir);
				saveBuilder.Append( Path.GetFileName(saveName));
				Vegas.SaveProject(saveBuilder.ToString());
			}

			// The timestamped copy goes next to the project, and saving destVeg last makes the
			// original path the latest save.
			Vegas.SaveProject( saveName );

			Vegas.SaveProject( destVeg );

		}

		/// <summary>
		/// For each selected event that spans the cursor, cuts out the one-frame piece at the
		/// cursor and pastes left2 or right2 at the cursor on the same track. right2 is used when
		/// RFNext is set and is then the frame after the cursor. Otherwise left2 is used, which is
		/// the frame before the cursor when RFPrev is set.
		/// </summary>
		public void ReplaceFrameWizard(bool RFPrev, bool RFNext) {
			Timecode OneFrame = Timecode.FromFrames(1);
			Timecode CurPos = Vegas.Cursor;
			Timecode PrevFrame = Vegas.Cursor - OneFrame;
			TrackEvent left2 = null;
			TrackEvent middle2 = null;
			TrackEvent right2 = null;
			TrackEvent past2 = null;
			
			foreach(Track track in Vegas.Project.Tracks) {
				foreach(TrackEvent evnt in track.Events) {
					// The event must be selected and span the cursor, with neither end counted:
					// a cursor on an edge leaves no piece to split off on that side.
					if(evnt.Selected && (evnt.Start < CurPos && evnt.Start+evnt.Length > CurPos) ) {
						left2 = evnt;
						if(RFPrev) {				// use preceeding frame
							// Split takes an offset from the event's start and returns the part
							// after it. This part starts one frame before the cursor, and
							// splitting it again after one frame leaves left2 as just that frame,
							// with middle2 starting at the cursor.
							left2 = evnt.Split(PrevFrame-evnt.Start);
							left2.Selected = false;
							middle2 = left2.Split(Timecode.FromFrames(1));
							middle2.Selected = false;
						} else {						// else use current position
							// Without RFPrev, left2 stays the original event, which now ends at
							// the cursor.
							middle2 = evnt.Split(CurPos - evnt.Start);
							middle2.Selected = false;
						}
						
						// This trims middle2 to the single frame at the cursor; right2 starts one
						// frame later.
						right2 = middle2.Split(Timecode.FromFrames(1));
						right2.Selected = false;
						
						if(RFNext) {				// split again for past + 1 frame
							// Cuts right2 down to the one frame after the cursor, so only that
							// frame is copied.
							past2 = right2.Split(Timecode.FromFrames(1));
							past2.Selected = false;
						}
						
						// Removing the cursor frame frees the slot the copy is pasted into.
						middle2.Track.Events.Remove(middle2);

						if(RFNext)	right2.Copy(left2.Track, CurPos);
						else		left2.Copy (left2.Track, CurPos);
					}
				} 
			} 
			Vegas.UpdateUI();

		}

		/// <summary>
		/// Collects the media whose UseCount is zero. With FTrack it lays them one after another on
		/// the "Unused Video" and "Unused Audio" tracks; with FBin it files them into a freshly
		/// recreated "Find Unused" bin.
		/// </summary>
		public void FindWizard(bool FTrack, bool FBin) {
			Common common = new Common(Vegas);

			VideoEvent v = null;
			AudioEvent a = null;
			MediaStream stream = null;
			Timecode maxTime = new Timecode("00:00:00:00");

			// Existing dump tracks are reused; new ones are created only when the lookup returns
			// null.
			Track vidDump = common.FindTrack("Unused Video");
			Track audDump = common.FindTrack("Unused Audio");
			if(FTrack) {
				if(vidDump == null) {
					vidDump = new VideoTrack(999, "Unused Video");
					Vegas.Project.Tracks.Add(vidDump);
				}
				if(audDump == null) {
					audDump = new AudioTrack(999, "Unused Audio");
					Vegas.Project.Tracks.Add(audDump);
				}
				// maxTime starts at the later end of the two dump tracks, so new events go after
				// anything already there.
				if(audDump.Length.ToMilliseconds() > maxTime.ToMilliseconds() ) {
					maxTime = audDump.Length;
				}
				if(vidDump.Length.ToMilliseconds() > maxTime.ToMilliseconds() ) {
					maxTime = vidDump.Length;
				}
			}
			
			ArrayList UFiles = new ArrayList();

			foreach(Media media in Vegas.Project.MediaPool) {
				if(media.UseCount == 0) {
					UFiles.Add(media);

					if(FTrack) {
						if(media.HasVideo()) {
							stream = media.Streams.GetItemByMediaType(MediaType.Video, 0);
							if(stream != null)
								v = new VideoEvent(maxTime, media.Length);
							vidDump.Events.Add(v);
						
							Take t = new Take(stream);
							v.Takes.Add(t);
						}
						if(media.HasAudio()) {
							stream = media.Streams.GetItemByMediaType(MediaType.Audio, 0);
							if(stream != null) 
								a = new AudioEvent(maxTime, media.Length);
							audDump.Events.Add(a);
							
							Take t = new Take(stream);
							a.Takes.Add(t);
						}
						if(audDump.Length.ToMilliseconds() > maxTime.ToMilliseconds() ) {
							maxTime = audDump.Length;
						}
						if(vidDump.Length.ToMilliseconds() > maxTime.ToMilliseconds() ) {
							maxTime = vidDump.Length;
						}
						// maxTime moves to the end of the longer dump track plus one second, e.g.
						// a 10 s clip placed at 0 moves it to 11 s.
						maxTime += Timecode.FromSeconds(1);
					}
				}
			}

			// UFiles holds every unused media even when FTrack is off, so filing to the bin does
			// not depend on the tracks.
			if(FBin && UFiles.Count > 0) {
				MediaBin unused = FindBin("Find Unused");
				foreach(Media m in UFiles) {
					unused.Add(m);
				}
			}
		}
		/// <summary>
		/// Moves audio items to video tracks and visa versa
		/// </summary>
		public void OrphanWizard() {
			
			// For each selected event, adds an event of the other kind from the same media, with
			// the same start and length, on an OrphanVideo or OrphanAudio track, and groups the
			// pair.
			Common common = new Common(Vegas);

			TrackEvent evnt = null;
			Track track = null;
			Track NewTrack = null;
			Take take = null;

			int i = 0;
			
			TrackEvent NewEvnt = null;
			MediaStream stream = null;

			foreach(Track t in Vegas.Project.Tracks) {
				foreach(TrackEvent o in t.Events) {
					if(o.Selected) {
						evnt = o;
						track = t;

						// get active take
						take = evnt.ActiveTake;
						// A new video track is inserted at the source track's index, and a new
						// audio track one below it.
						i = track.Index;

						// find tracks
						if(track.IsAudio()) {
							NewTrack = common.FindTrack("OrphanVideo");
							if(NewTrack == null) {
								NewTrack = new VideoTrack(i, "OrphanVideo");
								Vegas.Project.Tracks.Add(NewTrack);
							}
						} else {
							NewTrack = common.FindTrack("OrphanAudio");
							if(NewTrack == null) {
								NewTrack = new AudioTrack(i+1, "OrphanAudio");
								Vegas.Project.Tracks.Add(NewTrack);
							}
						}
			
						// put event in each 
						Media media = take.Media;
			
						if(track.IsVideo()) {											// get first audio or video stream
							stream = media.Streams.GetItemByMediaType(MediaType.Audio, 0);	
							if(stream == null) {
								MessageBox.Show("media contains no audio streams");
								// Returning here stops the whole loop: later selected events are
								// left untouched, while earlier ones keep their new partners.
								return;
							}
							NewEvnt = new AudioEvent(evnt.Start, evnt.Length);
						} else {
							stream = media.Streams.GetItemByMediaType(MediaType.Video, 0);
							if(stream == null) {
								MessageBox.Show("media contains no video streams");
								return;
							}
							NewEvnt = new VideoEvent(evnt.Start, evnt.Length);
						}
						NewTrack.Events.Add(NewEvnt);
						
						// Grouping ties the original and the new event together as one group.
						TrackEventGroup group = new TrackEventGroup();
						Vegas.Project.Groups.Add(group);
						group.Add(NewEvnt);
						group.Add(evnt);
						Take NewTake = new Take(stream);
						NewEvnt.Takes.Add(NewTake);
						// Copying the take offset makes the new event start at the same point in
						// the media as the original.
						NewTake.Offset = take.Offset;
					}
				}
			}
			// evnt stays null only when no selected event was found on any track.
			if( evnt==null) MessageBox.Show("No event was selected");
		}

		/// <summary>
		/// Matches a selected audio event to a selected video event from the same file by copying
		/// the video's start, length and take offset. When several are selected, the last video and
		/// the last audio event met in track order are used.
		/// </summary>
		public void AlignWizard() {
			TrackEvent vidEvt = null;
			TrackEvent audEvt = null;
			
			foreach(Track track in Vegas.Project.Tracks) {
				foreach(TrackEvent evnt in track.Events) {
					
					if(evnt.Selected) {
						if(track.IsVideo()) vidEvt = evnt;
						else audEvt = evnt;
					}
				}
			}
			
			if(vidEvt == null) {
				MessageBox.Show("No video event was selected");
				return;
			}
			
			if(audEvt == null) {
				MessageBox.Show("No audio event was selected");
				return;
			}
			
			Take vidTak = vidEvt.ActiveTake;
			Take audTak = audEvt.ActiveTake;
			
			// The events count as the same file only when their active takes have identical media
			// paths.
			if(audTak.MediaPath != vidTak.MediaPath) {
				MessageBox.Show("The selected events are not part of the same file.");
				return;
			}
			
			// do the magic!
			audEvt.Start  = vidEvt.Start;
			audEvt.Length = vidEvt.Length;
			audTak.Offset = vidTak.Offset;
		}

		/// <summary>
		/// Removes a frame without nudging staggered events
		/// </summary>
		public void Stitch() {
			// On each track, every selected event except the first one met has its start moved one
			// frame later and its length cut by one frame. This leaves a one-frame gap before it,
			// and Timeline's GapWizard is called afterwards.
			Timecode OneFrame = Timecode.FromFrames(1);
			double oneFrameMs = OneFrame.ToMilliseconds();

			foreach(Track track in Vegas.Project.Tracks) {
				// i counts selected events on the current track and resets for each track.
				int i = 0;
				foreach(TrackEvent evnt in track.Events) {
					if(evnt.Selected) {
						if(i>0) {
							// If one frame is 40 ms, an event at 2000 ms lasting 1000 ms becomes
							// one at 2040 ms lasting 960 ms.
							double newStart = evnt.Start.ToMilliseconds() + oneFrameMs;
							double newLength = evnt.Length.ToMilliseconds() - oneFrameMs;
							evnt.AdjustStartLength(new Timecode(newStart), new Timecode(newLength), false);
						}
						i++;
					}
				}
			}
			Timeline.Timeline Time = new Timeline.Timeline(Vegas);
			Time.GapWizard(false,true,false,new Timecode("00:00:00:00"), false, false);
		}

		/// <summary>
		/// Converts all regions to command markers
		/// </summary>
		public void RegToCM() {
			// Each region's position and label become a text command marker; the regions
			// themselves remain and their lengths are not carried over.
			Sony.Vegas.Markers Reg = Vegas.Project.Regions;
			Sony.Vegas.Markers CMs = Vegas.Project.CommandMarkers;
			for(int i=0;i<Vegas.Project.Regions.Count;i++) {
				Sony.Vegas.Marker reg = Reg[i];
				Sony.Vegas.Timecode pos = reg.Position;
				string label = reg.Label;
				Sony.Vegas.Marker mark = new Sony.Vegas.CommandMarker(pos, Sony.Vegas.MarkerCommandType.Text,label);
				CMs.Add(mark);
			}
		}

		/// <summary>
		/// Sets the given smoothness on every pan/crop keyframe of the selected events on video
		/// tracks; the cast relies on those tracks holding video events.
		/// </summary>
		public void Smooth(float smoothness) {
			foreach(Track track in Vegas.Project.Tracks) {
				if(track.IsVideo()) {
					foreach(TrackEvent evnt in track.Events) {
						if(evnt.Selected) {
							VideoEvent vid = (VideoEvent)evnt;
							foreach(VideoMotionKeyframe Key in vid.VideoMotion.Keyframes) {
								Key.Smoothness = smoothness;
							}
						}
					}
				}
			}
		}

		#region utilities
		/// <summary>
		/// searches the media pool for a bin. If it exists then it removes it; a new empty bin is then created
		/// </summary>
		/// <param name="binName">the name of the bin you want to find</param>
		/// <returns>The bin requested</returns>
		private MediaBin FindBin(string binName) {
			// Only the root bin's direct children are searched, and the first match is removed.
			// Breaking right after Remove stops enumeration of the changed collection.
			foreach(MediaBin m in Vegas.Project.MediaPool.RootMediaBin) {
				if(m.Name == binName) {
					Vegas.Project.MediaPool.RootMediaBin.Remove(m);
					break;//found
				} 
			} 

			// Callers always receive a new, empty bin with the given name.
			MediaBin newBin = new MediaBin(binName);
			Vegas.Project.MediaPool.RootMediaBin.Add(newBin);
			return newBin;

		}
		#endregion
		
		
	}
}
