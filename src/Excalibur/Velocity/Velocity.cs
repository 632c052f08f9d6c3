/*
 * Applies edits to the selected events of the open Vegas project: playback rate, length,
 * undersample rate, velocity envelope points and a return to rate 1. Each public method walks
 * every track and its events and changes only those marked selected. Text from the form is parsed
 * with Convert.ToSingle or the Timecode constructor. Point placement and marker adjustment are
 * handed to a Common helper built on the same Vegas instance.
 */
using System;
using System.Windows.Forms;
using Sony.Vegas;
using Excalibur.Velocity;

namespace Excalibur.Velocity
{
	public class Velocity	{
		private Vegas Vegas;
		
		public Velocity(Vegas vegas) {
			Vegas = vegas;
		}
		
		public void SetRate(string PBRate) {
			Common spr = new Common(Vegas);
			// The value is parsed once, before any event changes, so text that is not a number
			// throws and leaves the project untouched.
			float fval = Convert.ToSingle(PBRate);
			foreach(Track track in Vegas.Project.Tracks) {
				foreach (TrackEvent evnt in track.Events) {
					if (evnt.Selected) {
						spr.SetPBRate(evnt, fval);
					}
				}
			}
			// Of these methods, only SetRate refreshes the interface after its edits.
			Vegas.UpdateUI();
		}
		
		public void Duration(string DurLenBox, bool PDur) {
			Timecode DurLen = new Timecode(DurLenBox);
			foreach (Track track in Vegas.Project.Tracks) {
				foreach (TrackEvent evnt in track.Events) {
					if (evnt.Selected) {
						// With PDur the box value is added to the current length. A negative value
						// that would bring an event to zero or below shows a message and skips
						// only that event: for example, 5 s plus -6 s gives -1 s, so it is
						// rejected.
						if (PDur == true) {
							if (DurLen < new Timecode(0) && evnt.Length + DurLen <= new Timecode(0)) {
								MessageBox.Show("This value will result in an event length of 0 frames or less for the event at " + evnt.Start.ToString() + " and cannot be applied");
							} else {
								evnt.Length = evnt.Length + DurLen;
							}
						} else {
							// Without PDur every selected event gets the box value as its absolute
							// length.
							evnt.Length = DurLen;
						}
					}
				}
			}
		}
		
		public void USRate(string UnderSample) {
			float fval = Convert.ToSingle(UnderSample);
			foreach (Track track in Vegas.Project.Tracks) {
				// Only video tracks are visited, because the cast to VideoEvent below depends on
				// it.
				if (track.IsVideo()) {
					foreach (TrackEvent evnt in track.Events) {
						if (evnt.Selected) {
							VideoEvent videvnt = (VideoEvent)evnt;
							videvnt.UnderSampleRate = fval;
						}
					}
				}
			}
		}
		
		public void VelWiz(bool Freeze, bool VMark, string VSpeedBox, bool VCursor) {
			Common cv = new Common(Vegas);
			Timecode SPos = Vegas.Project.Ruler.StartTime;
			// The ruler start is zeroed while points are placed and restored at the end, also when
			// a speed or a marker label that is not a number throws.
			Vegas.Project.Ruler.StartTime = new Timecode(0);
			try {
				float nval = 0;
				// An empty speed box leaves the speed at 0. Freeze then also forces 0.
				if (VSpeedBox.Length > 0) {
					nval = Convert.ToSingle(VSpeedBox);
				}
				Timecode PMark = null;
				Timecode eventStart = new Timecode("00:00:00:00");
				string VLevel = null;
				float nVlevel = 0;
				if (Freeze == true) {
					nval = 0;
				}
				if(VMark != true) {
					if(nval<0) {
						nVlevel=nval*-1;
					} else {
						nVlevel=nval;
					}
					if(VCursor == true) {
						// Two points one millisecond apart make the change happen at the cursor.
						// The first point has an empty value and the second has the speed.
						cv.SetVelocityPoint(new Timecode(Vegas.Cursor.ToMilliseconds() - 1), "");
						cv.SetVelocityPoint(Vegas.Cursor, nval.ToString());
					} else {
						foreach (Track track in Vegas.Project.Tracks) {
							if (track.IsVideo()) {
								foreach (TrackEvent evnt in track.Events) {
									if (evnt.Selected) {
										double LenD = evnt.Length.ToMilliseconds();
										VideoEvent vide = (VideoEvent)evnt;
										Envelope vEnv = cv.FindVEEnvelope(vide, EnvelopeType.Velocity);
										if (vEnv == null) {
											vEnv = new Envelope(EnvelopeType.Velocity);
											vide.Envelopes.Add(vEnv);
										}
										// The percent is turned into a factor, so 300 gives 3.
										double rval = nval / 100;
										EnvelopePoint pt = vEnv.Points.GetPointAtX(eventStart);
										if (pt == null) {
											cv.SetVelocityPoint(evnt.Start, rval.ToString());
										} else {
											pt.Y = rval;
										}
										// Length scales only above 5 percent: a 10000 ms event at
										// 200 becomes 10000 / 2 = 5000 ms.
										if (nVlevel>5) {
											evnt.Length = new Timecode(LenD / (nVlevel / 100));
										}
									}
								}
							}
						}
					}
				}
				if(VMark == true) {
					Markers mkrsc = Vegas.Project.Markers;
					// Each marker label is read as a speed and clamped to 1..300. PMark and VLevel
					// carry the previous marker's position and value into AdjustMarkers.
					for(int I=0; I<Vegas.Project.Markers.Count; I++) {
						Marker mkri = mkrsc[I];
						Timecode PTmp = mkri.Position;
						string TmpV = mkri.Label;
						if(Convert.ToSingle(TmpV)<1) {
							TmpV = "1";
						}
						if(Convert.ToSingle(TmpV)>300) {
							TmpV = "300";
						}
						if (PMark == null) {
							cv.SetVelocityPoint(PTmp, TmpV);
							PTmp = cv.AdjustMarkers(PMark, PTmp, VLevel, TmpV);
						} else {
							PTmp = cv.AdjustMarkers(PMark, PTmp, VLevel, TmpV);
							cv.SetVelocityPoint(PTmp, TmpV);
						}
						PMark = PTmp;
						VLevel = TmpV;
					}
				}
			} finally {
				Vegas.Project.Ruler.StartTime = SPos;
			}
		}
		
		public void DeSquiggle() {
			foreach (Track track in Vegas.Project.Tracks) {
				foreach (TrackEvent evnt in track.Events) {
					if (evnt.Selected) {
						//change length
						Double LenD = evnt.Length.ToMilliseconds();
						// The length and the take offset are multiplied by the old rate before the
						// rate is set to 1, because both products read PlaybackRate. A 4000 ms
						// event at 0.5 becomes 2000 ms.
						LenD = LenD * evnt.PlaybackRate;
						evnt.Length = new Timecode(LenD);
						//change offset
						Timecode Offset = new Timecode(evnt.ActiveTake.Offset.ToMilliseconds() * evnt.PlaybackRate);
						evnt.PlaybackRate = 1;
						evnt.ActiveTake.Offset = Offset;
					}
				}
			}
		}
	}
}
