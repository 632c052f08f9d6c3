/*
 * Applies timeline edits through a shared Vegas host object: it selects events relative to the
 * cursor or time selection, extracts events into new tracks at markers or regions, deletes
 * markers, places or renumbers markers, closes or spaces gaps between events, and sets envelope
 * points around the selection. Each public method reads the cursor, selection and project
 * collections directly from the Vegas field, so results depend on the UI state at the moment of
 * the call. Several methods create a Common helper per call for splitting, duplicating, playback
 * rate, de-gapping and envelope work. All edits change the project in place, and only SelEvents
 * calls UpdateUI itself.
 */
using System;
using System.Collections;
using Sony.Vegas;
using Excalibur.Timeline;
using Excalibur;


namespace Excalibur.Timeline 
{
	public class Timeline 
	{
		/// <summary>
		/// Host object set once by the constructor; every method reaches the project, cursor and
		/// selection through it.
		/// </summary>
		Vegas Vegas;
		public Timeline(Vegas vegas)
		{
			Vegas=vegas;
		}
	
		/// <summary>
		/// Replaces the event selection on every track. SEL chooses the time selection as the
		/// reference; otherwise the cursor is used with ABC and/or AAC. IUC adds events that cross
		/// the reference boundary, STR limits work to selected tracks, and SPC splits events before
		/// testing.
		/// </summary>
		public void SelEvents(bool ABC,bool SEL,bool AAC,bool STR,bool IUC,bool SPC)
		{
			//*************************** Variables used by Other Excalibur Files	
			Common Common = new Common(Vegas);

			
			//*************************** Local Variables
			Timecode SelStart,SelLength;			//Selection Start & Length
			bool CtrlTracks;

			SelStart = Vegas.SelectionStart;
			SelLength = Vegas.SelectionLength;

			
			foreach(Track T in Vegas.Project.Tracks)
			{
				foreach(TrackEvent E in T.Events)
				{
					// Every event on every track is deselected first, including tracks skipped by
					// STR, so the result replaces any earlier selection rather than adding to it.
					E.Selected=false;
				}
				// Reset per track: with STR only selected tracks are processed, otherwise all
				// tracks are.
				CtrlTracks=false;
				if (STR==true)
				{
					if (T.Selected == true)
					{
						CtrlTracks=true;
					}
				}
				else
				{
					CtrlTracks=true;
				}
				
				if (CtrlTracks==true)
				{
					if (SPC==true)
					{	
						if (SEL==true)
						{
							// Splitting at the selection start, and at its end when the length is
							// positive, runs before the tests below, so pieces cut at these points
							// can satisfy the wholly-inside test.
							Common.SplitEvents(T, SelStart);
							// A zero-length selection gets only the one split at its start.
							if ( SelLength  > new Timecode("00:00:00:00"))
							{
								Common.SplitEvents(T, SelStart + SelLength );
							}
						}
						else
						{
							Common.SplitEvents(T, Vegas.Cursor );
						}
					}
					// Iterates the track's events as they stand after any splits above.
					foreach (TrackEvent E in T.Events)
					{
						// Example with selection start 10s and length 5s: an event from 11s to 14s
						// is selected; one from 10s to 15s is selected because both bounds are
						// inclusive; one from 8s to 12s or 13s to 17s is selected only when IUC is
						// set.
						if (SEL==true)
						{
							//select if event lies within selection
							if (E.Start.ToMilliseconds() >=  SelStart.ToMilliseconds()   && E.Start.ToMilliseconds()+ E.Length.ToMilliseconds() <=   SelStart.ToMilliseconds() + SelLength.ToMilliseconds()  )
							{
								E.Selected = true;
							}
							//select if event spans selection start
							if (E.Start.ToMilliseconds() <  SelStart.ToMilliseconds() && E.Start.ToMilliseconds()+ E.Length.ToMilliseconds() >   SelStart.ToMilliseconds()   )
							{
								if (IUC==true)
								{
									E.Selected = true;
								}
							}
							//select if event spans selection end
							if (E.Start.ToMilliseconds() < SelStart.ToMilliseconds() + SelLength.ToMilliseconds() && E.Start.ToMilliseconds() + E.Length.ToMilliseconds() > SelStart.ToMilliseconds() + SelLength.ToMilliseconds()) 
							{ 
								if (IUC==true)
								{
									E.Selected = true;
								}
							}	
						}
						else
						{
							// ABC and AAC are tested independently, so setting both selects events
							// ending at or before the cursor and events starting at or after it,
							// plus events crossing the cursor when IUC is set.
							if (ABC==true)
							{
								//select if event ends before cursor
								if (E.Start.ToMilliseconds() + E.Length.ToMilliseconds() <= Vegas.Cursor.ToMilliseconds())
								{
									E.Selected = true;
								}
								//select if event spans cursor
								if (E.Start.ToMilliseconds() < Vegas.Cursor.ToMilliseconds() && E.Start.ToMilliseconds()+ E.Length.ToMilliseconds() >  Vegas.Cursor.ToMilliseconds())
								{
									if (IUC==true)
									{
										E.Selected = true;
									}
								}
							}
							if (AAC==true)
							{
								//select if event starts at or after cursor
								if (E.Start.ToMilliseconds() >= Vegas.Cursor.ToMilliseconds())
								{
									E.Selected = true;
								}
								//select if event spans cursor
								if (E.Start.ToMilliseconds() <Vegas.Cursor.ToMilliseconds() && E.Start.ToMilliseconds()+ E.Length.ToMilliseconds() > Vegas.Cursor.ToMilliseconds())
								{
									if (IUC==true)
									{
										E.Selected = true;
									}
								}
							}
						}
					}
				}
			}
      // Refreshes the host UI so the new selection shows.
      Vegas.UpdateUI();
}
		/// <summary>
		/// For each selected track, splits its events at markers and command markers (EGCMC) or at
		/// region starts and ends, then moves each piece that starts exactly on a marker or region
		/// onto a new track, either as a copy or as a labelled subclip event. Options set playback
		/// rate, close gaps on the new track, work on a throwaway duplicate, and clear the markers
		/// afterwards.
		/// </summary>
		public void EGC(bool EGCKeepOrg,bool EGCDelMarks,bool EGCMC,bool EGCDeGap,bool EGCCursor,string EGCGapLenText,bool EGCSubClip,bool EGCPBRate,string PBRate)
		{
			// Extract Regions in the Timeline
			
			//************************** Variables used by Other Excalibur Files	
			Common Common = new Common(Vegas);

			
			//************************** Local Variables
			Timecode GapLength = new Timecode(EGCGapLenText);
			// Event start in milliseconds, rebuilt into EventStartC for the new event's position.
			double EventStart;							// Start of Current Event
			Timecode EventStartC;							// EventStart as Timecode

			Take EventTake = null;							// Take associated with timeline event. 
			String EventMedia = null;							// file name of event, used if Subclipping
			Media EventMedia2 = null;						// Subclip Media Object
			MediaStream EventMediaStream = null;						// Subclip Media Stream

			Take EventTake2 = null;							// Temporary subclip take
			Track TrackOld=null;			// Saved Original track
			Track TrackNew=null;			// New track for Extracted data
			Track TrackC = null;			// Original Selected Track
			
			// Short aliases for the three marker collections, indexed in the loops below.
			Markers TM = Vegas.Project.CommandMarkers;
			Markers TP = Vegas.Project.Markers;
			Markers TR = Vegas.Project.Regions;

			// Find the Track. A copy of the list: the loop adds tracks to the project.
			foreach (Track T in new ArrayList(Vegas.Project.Tracks))
			{
				if (T.Selected == true)
				{
					// Store current track and unselect. 
					TrackC = T;
					// The track is unselected as soon as it is taken for processing.
					T.Selected = false;

					// With EGCKeepOrg, each event is duplicated onto a new track and TrackC is
					// pointed at that copy, so the splitting and removal below act on the copy and
					// the original track's events are left as they were; the copy is removed at
					// the end.
					if (EGCKeepOrg==true)
					{
						if(TrackC.IsVideo())
						{
							TrackOld = new VideoTrack(99,"Saved Video");
						}
						else 
						{
							TrackOld = new AudioTrack(99,"Saved Audio");
						}
						Vegas.Project.Tracks.Add(TrackOld);
		 
						// Add all Track Events
						foreach(TrackEvent TrackEvent in TrackC.Events)
						{
							Common.DuplicateClip(TrackEvent,TrackOld);
						}
						TrackC = TrackOld;
					}


					// Split tracks at Marks, and at end of region
					if (EGCMC==true)
					{
						// Split at Markers
						for(int Mrks=0; Mrks < Vegas.Project.Markers.Count; Mrks++)
						{
							Marker M = TP[Mrks]; 
							Timecode Mtc = M.Position;
							
							
							// A snapshot of the events is iterated because each Split changes the
							// track's event list.
							foreach(TrackEvent E  in new ArrayList(TrackC.Events))
							{
								if((E.Start<=Mtc) && (E.Start+E.Length>=Mtc))
								{
									// Split takes an offset from the event start: an event at 4s
									// with a marker at 6s gives Split(2s).
									E.Split(Mtc - E.Start);
								}
							}	
						}
					 

						// Split at command Markers
						for(int CMrks=0; CMrks < Vegas.Project.CommandMarkers.Count; CMrks++)
						{
							// Command markers also cut the events, so pieces begin at either kind
							// of marker.
							CommandMarker CM = TM[CMrks] as CommandMarker; 
							Timecode Mtc = CM.Position;  
							
							
							foreach(TrackEvent E  in new ArrayList(TrackC.Events))
								{
								if((E.Start<=Mtc) && (E.Start+E.Length>=Mtc))
										{
												E.Split(Mtc - E.Start);
										}
										
								}
						}
					}
					else
					{
						//spilt at region
						for(int Mrks=0; Mrks < Vegas.Project.Regions.Count; Mrks++)
						{
							// Region starts cut the events first; the second loop cuts at region
							// ends, so the piece between them lies inside the region.
							Region R = TR[Mrks] as Region; 
							Timecode Mtc = R.Position;  
							foreach(TrackEvent E  in new ArrayList(TrackC.Events))
							{
								if((E.Start<=Mtc) && (E.Start+E.Length>=Mtc))
								{
									E.Split(Mtc - E.Start);
									
								}
							}	
						}
						// split at region ends
						for(int Mrks=0; Mrks < Vegas.Project.Regions.Count; Mrks++)
						{
							Region R = TR[Mrks] as Region; 
							// Region end is its position plus its length, e.g. 20s plus 5s gives a
							// cut at 25s.
							Timecode Mtc = R.Position + R.Length;  
							
							
							foreach(TrackEvent E in new ArrayList(TrackC.Events))
							{
								if((E.Start<=Mtc) && (E.Start+E.Length>=Mtc))
								{
									E.Split(Mtc - E.Start);
								}
							}	
						}
					}
					
					
					// Create destination Track
					if(TrackC.IsVideo())
					{
						// One destination track is created for each selected track processed,
						// video or audio to match the source.
						TrackNew = new VideoTrack(0,"EGC Video");
						
					}
					else
					{
						TrackNew = new AudioTrack(1,"EGC Audio");
					}
					Vegas.Project.Tracks.Add(TrackNew);  

					if (EGCMC==true){

						//*********************************************************
						//move on marks
						for(int Mrks=0; Mrks < Vegas.Project.Markers.Count; Mrks++)
						{
							Marker M = TP[Mrks]; 
							Timecode Mtc = M.Position; 
							foreach(TrackEvent E  in new ArrayList(TrackC.Events))
							{
								// Equality is tested on the ToString forms of the two timecodes;
								// only pieces starting on a marker are moved, so material before
								// the first marker stays on TrackC.
								if (E.Start.ToString()==Mtc.ToString())
								{
									TrackEvent TTE = null;
									EventStart = E.Start.ToMilliseconds();
									EventStartC = new Timecode(EventStart);
									
									if (EGCSubClip==true)
									{
										EventTake = E.ActiveTake;
										EventMedia = EventTake.MediaPath;
										// The subclip covers the active take's offset and length
										// in its media file and takes the marker's label as its
										// name.
										EventMedia2 = new Subclip(EventMedia,EventTake.Offset,EventTake.Length,false,M.Label);
										TTE = null;
										if(TrackC.IsVideo())
										{
											// The new event is created only if the subclip has a
											// first stream of the track's media type; it gets the
											// subclip's length at the original start.
											EventMediaStream = EventMedia2.Streams.GetItemByMediaType(MediaType.Video,0);
											if(EventMediaStream != null)
												TTE = new VideoEvent(EventStartC,EventMedia2.Length);
											
										}
										else
										{
											EventMediaStream = EventMedia2.Streams.GetItemByMediaType(MediaType.Audio,0);
											if (EventMediaStream != null)
												TTE = new AudioEvent(EventStartC,EventMedia2.Length);
										}
										TrackNew.Events.Add(TTE);
										
										// The new event plays the subclip through a take built on
										// the stream found above.
										EventTake2 = new Take(EventMediaStream);
										TTE.Takes.Add(EventTake2);
									}
									else
									{
										
										// Without subclipping, the event is copied to the new
										// track at the same start.
										TTE = E.Copy(TrackNew,EventStartC);
									}
										
									// checkbox for PBRate
									if (EGCPBRate==true)
									{
										// PBRate is converted with Convert.ToSingle, so a text
										// such as "1.5" becomes 1.5 for Common.SetPBRate.
										Common.SetPBRate(TTE,Convert.ToSingle(PBRate));
									}
									//delete orginal event
									TrackC.Events.Remove(E);
								}
							}
						}
						//********************************************************
					}
					else
					{
						//*********************************************************
						//move on regions
						for(int Mrks=0; Mrks < Vegas.Project.Regions.Count; Mrks++)
						{
							// Same move as the marker branch, keyed on region starts and labelled
							// with the region label.
							Region R = TR[Mrks] as Region; 
							Timecode Mtc = R.Position; 
							foreach(TrackEvent E  in new ArrayList(TrackC.Events))
							{
								if (E.Start.ToString()==Mtc.ToString())
								{
									
									TrackEvent TTE=null;
									EventStart = E.Start.ToMilliseconds();
									EventStartC = new Timecode(EventStart);
									if (EGCSubClip==true)
									{
										EventTake = E.ActiveTake;
										EventMedia = EventTake.MediaPath;
										EventMedia2 = new Subclip(EventMedia,EventTake.Offset,EventTake.Length,false,R.Label);
										if(TrackC.IsVideo())
										{
											EventMediaStream = EventMedia2.Streams.GetItemByMediaType(MediaType.Video,0);
											if(EventMediaStream != null)
												TTE = new VideoEvent(EventStartC,EventMedia2.Length);
											
										}
										else
										{
											EventMediaStream = EventMedia2.Streams.GetItemByMediaType(MediaType.Audio,0);
											if (EventMediaStream != null)
												TTE = new AudioEvent(EventStartC,EventMedia2.Length);
											
										}
										TrackNew.Events.Add(TTE);
										
										EventTake2=new Take(EventMediaStream);
										TTE.Takes.Add(EventTake2);				
									}
									else
									{
											TTE = E.Copy(TrackNew,EventStartC);
									}
										// checkbox for PBRate
									if (EGCPBRate==true)
									{
										Common.SetPBRate(TTE,Convert.ToSingle(PBRate));
									}
									//delete orginal event
									TrackC.Events.Remove(E);
								}
							}
						}
						//********************************************************
					}






					// Gap closing runs only on the new track, after all pieces have been moved to
					// it.
					if (EGCDeGap==true)
						{
							Common.DeGap(TrackNew,GapLength,EGCCursor);
						}
				 	// Removing the duplicate also discards any pieces on it that were not moved.
				 	if (EGCKeepOrg==true)
					{
						Vegas.Project.Tracks.Remove(TrackOld);
						}
				}
				
				
			}

			
			// Markers are cleared only after every selected track has been processed, so all
			// tracks use the same marks; the kind cleared follows EGCMC.
			if (EGCDelMarks==true)
			{
				if (EGCMC==true)
				{
					Vegas.Project.Markers.Clear();
					Vegas.Project.CommandMarkers.Clear();
				}
				else
				{
					Vegas.Project.Regions.Clear();
				}
			}	
		}
		
		
		/// <summary>
		/// Removes markers, command markers, regions and CD markers, each kind enabled by its own
		/// flag. With dmSEL a mark is removed if its position lies in the selection; otherwise
		/// dmAAC and dmABC remove marks at or after, or at or before, the cursor.
		/// </summary>
		public void DelMarks(bool dmABC,bool dmSEL,bool dmAAC,bool dmMrk,bool dmCMrk,bool dmReg,bool dmCD)
		{

		Timecode SelStart = Vegas.SelectionStart; 
		Timecode SelLength = Vegas.SelectionLength;
		// Aliases for indexed access; removals go through the project collections.
		Markers MGList = Vegas.Project.CommandMarkers;
		Markers MPList = Vegas.Project.Markers ;
		Markers MRList = Vegas.Project.Regions ;
		Markers MCDList = Vegas.Project.CDTracks ;

		//markers
		if (dmMrk==true)
		{
		// Counting down means a Remove only shifts items already visited, so no marker is skipped.
		for(int Mrks=Vegas.Project.Markers.Count -1; Mrks>=0; Mrks--)
			{
			Marker M = MPList[Mrks]; 
			Timecode Mtc = M.Position; 
			// Both bounds are inclusive: with selection start 10s and length 5s, markers at 10s
			// and 15s are both removed.
			if (dmSEL==true)
			{
				//remove if marker within selection

				 if (Mtc >= SelStart && Mtc <= SelStart + SelLength  )
						{
						Vegas.Project.Markers.Remove(M);
						}

			} 
			else
			{
				//remove if marker at or after cursor
				if (dmAAC==true)
				{
				if (Mtc >= Vegas.Cursor)
					{
					Vegas.Project.Markers.Remove(M);
					}
				}
				if (dmABC==true)
				{
					if (Mtc <= Vegas.Cursor)
					{
					Vegas.Project.Markers.Remove(M);
					}
				}
				}
			}
		}
		//command markers
		if (dmCMrk==true)
		{
		// Same backward walk and tests as for markers, applied to command markers.
		for(int Mrks=Vegas.Project.CommandMarkers.Count-1; Mrks>= 0; Mrks--)
					{
						Marker M = MGList[Mrks]; 
							
						Timecode Mtc = M.Position; 

						if (dmSEL==true)
						{
							//remove if within Selection

						 if (Mtc >= SelStart && Mtc <= SelStart + SelLength  )
								{
								Vegas.Project.CommandMarkers.Remove(M);
								}

						} 
						else
						{
							if (dmAAC==true)
							{
								//remove if at or after cursor
							if (Mtc >= Vegas.Cursor)
								{
								Vegas.Project.CommandMarkers.Remove(M);
								}
							}
							if (dmABC==true)
							{
								if (Mtc <= Vegas.Cursor)
								{
								Vegas.Project.CommandMarkers.Remove(M);
								}
							}
						}
     			 }
		}
		//regions
		if(dmReg==true)
		{
		// Regions are tested by their start position only, not their end.
		for(int Mrks=Vegas.Project.Regions.Count - 1; Mrks>=0; Mrks--)
					{
						Marker M = MRList[Mrks]; 
						Timecode Mtc = M.Position;  
						if (dmSEL==true)
						{
							//remove if within selection
						 if (Mtc >= SelStart && Mtc <= SelStart + SelLength  )
								{
								Vegas.Project.Regions.Remove(M);
								}

						} 
						else
						{
							if (dmAAC==true)
							{
								//remove if at or after cursor
							if (Mtc >= Vegas.Cursor)
								{
								Vegas.Project.Regions.Remove(M);
								}
							}
							if (dmABC==true)
							{
								if (Mtc <= Vegas.Cursor)
								{
								Vegas.Project.Regions.Remove(M);
								}
							}
						}
     			 }
		}
		//cd markers
		if(dmCD==true)
		{
		// CD markers use the same tests on their start position.
		for(int Mrks=Vegas.Project.CDTracks.Count - 1; Mrks>=0; Mrks--)
					{
						Marker M = MCDList[Mrks]; 
						Timecode Mtc = M.Position;  
						if (dmSEL==true)
						{
							//remove if within selection
						 if (Mtc >= SelStart && Mtc <= SelStart + SelLength  )
								{
								Vegas.Project.CDTracks.Remove(M);
								}

						} 
						else
						{
							if (dmAAC==true)
							{
								//remove if at or after cursor
							if (Mtc >= Vegas.Cursor)
								{
								Vegas.Project.CDTracks.Remove(M);
								}
							}
							if (dmABC==true)
							{
							if (Mtc <= Vegas.Cursor)
								{
								Vegas.Project.CDTracks.Remove(M);
								}
							}
						}
     			 }
		}
	}
		
		
		
		/*
		 * *****************************
		 * Marker wizard functions
		 * *****************************
		 */

		
		
		
		public void MarkerWizard(bool MarkEvents,bool MarkRenum,string MarkInt,bool MarkCursor,bool doRegion,bool useTake,bool doSplit, bool SelArea,bool doCD ,bool doFill,string FillQty,bool chkComment)
		{
			//*************************** Variables used by Other Excalibur Files	
			Common Common = new Common(Vegas);

			//************************** Local Variables
			
		

			Timecode[] EventTimes = null;	
			// Marks either the starts of events on selected tracks, or renumbers existing markers,
			// or lays marks at a fixed interval from a start point to the project or selection
			// end, optionally splitting selected tracks at each mark. doRegion takes precedence
			// over doCD, which takes precedence over plain markers.
			Marker NewMarker=null;
			
			Region NewRegion=null;
			Timecode markStart = new Timecode("00:00:00:00");
			// Fill spacing is project length divided by FillQty, e.g. 60s over "4" gives 15s.
			// FillQty is converted on every call, even when filling is off, so it must be numeric.
			Timecode FQTC = new Timecode(Vegas.Project.Length.ToMilliseconds() / Convert.ToDouble(FillQty));


				// The start defaults to zero; SelArea is applied last, so it wins over MarkCursor.
				if (MarkCursor)  markStart = Vegas.Cursor;
				if (SelArea) markStart = Vegas.SelectionStart;


			// Both event marking and renumbering return at the end of this block, so interval
			// marking is never combined with them; MarkEvents wins if both are set.
			if (MarkEvents==true || MarkRenum==true)
			{ 
				//******************** Markers on Events
				if (MarkEvents==true)
				{
					foreach(Track Trk in Vegas.Project.Tracks)
					{
						if (Trk.Selected==true)
						{
							foreach(TrackEvent E in Trk.Events)
							{
								bool evntfnd = true;
								if (SelArea == true)
								{
									// With SelArea, events starting after the selection end are
									// skipped; an event starting inside the selection but running
									// past its end is still marked.
									if (E.Start > Vegas.SelectionStart + Vegas.SelectionLength)
									{
										evntfnd = false;
									}
								}

								// Events starting before markStart are never marked.
								if ( E.Start >= markStart )
								{
									if (evntfnd == true)
									{
									
										// An exception while marking one event is discarded and
										// the loop moves to the next event.
										try
										{
											string LblName = "";
											if (useTake==true)
											{
												LblName=E.ActiveTake.Name;
											}
											// When both label options are set, the media comment
											// replaces the take name.
											if (chkComment==true)
											{
												LblName=E.ActiveTake.Media.Comment;
											}
											if (doRegion==true)
											{
												// Regions and CD regions span the whole event, plain
												// markers only its start.
												NewRegion = new Region(E.Start,E.Length, LblName);
												Vegas.Project.Regions.Add(NewRegion);
											}
											else if (doCD==true)
											{
												CDRegion NewCDRegion = new CDRegion(E.Start,E.Length, LblName);
												Vegas.Project.CDTracks.Add(NewCDRegion);
											} 
											else
											{

												NewMarker = new Marker(E.Start);
												Vegas.Project.Markers.Add(NewMarker);
												NewMarker.Label = LblName;
											}
										}
										catch
										{}
									}
								}
							}
						}
					}
				}
				//******************** Renumber Markers on Timeline
				else if (MarkRenum==true)
				{
				// Get Necessary information
				
					EventTimes = new Timecode[Vegas.Project.Markers.Count];
					string[] EventText = new string[Vegas.Project.Markers.Count];
					int MarkCount = Vegas.Project.Markers.Count;
					Markers TimelineMarkers = Vegas.Project.Markers;



					// Positions and labels are saved and each marker removed, walking down so
					// indices stay valid during removal.
					for (int W = MarkCount - 1; W >= 0 ; W--)
					{
						EventTimes[W] = TimelineMarkers[W].Position;
						EventText[W] = TimelineMarkers[W].Label; 
						Vegas.Project.Markers.Remove(TimelineMarkers[W]);  
					}

					// Recreate markers
					for (int W = 0; W < MarkCount; W++)
					{
						NewMarker = new Marker(EventTimes[W]);
						Vegas.Project.Markers.Add(NewMarker);
						NewMarker.Label = EventText[W];
					}
				}
				return;
			}
			
			//***************** Automatic Marker Placing (possibly in conjunction with splitting)
			Timecode IntTC = new Timecode(MarkInt);

			// DTime walks from the start point by IntTC until EndTime, which is the project
			// length, or the selection end with SelArea.
			Timecode DTime=markStart;
			Timecode EndTime = Vegas.Project.Length;
			if ((MarkCursor)==true) {DTime=Vegas.Cursor;}
			if (SelArea==true) {DTime=Vegas.SelectionStart; EndTime=Vegas.SelectionStart+Vegas.SelectionLength;
					// With SelArea the fill spacing is recomputed from the selection: length 30s
					// and FillQty "3" gives 10s, marks at 20s, 30s and 40s for a selection
					// starting at 20s.
					FQTC = new Timecode(Vegas.SelectionLength.ToMilliseconds() / Convert.ToDouble(FillQty));}
			if (doFill) { IntTC = FQTC; }
			for ( ;DTime < EndTime ; DTime = DTime + IntTC)
			{
				try
				{
					if (doRegion==true)
					{
						Timecode StcL = IntTC;
						// The last region is trimmed to end at EndTime: interval 10s, end 45s,
						// DTime 40s gives length 5s.
						if (DTime + IntTC > EndTime)
						{
							StcL = EndTime - DTime;
						}
						NewRegion = new Region(DTime,StcL,"");
						Vegas.Project.Regions.Add(NewRegion);
					}
					else if (doCD==true)
					{
						Timecode StcL = IntTC;
						if (DTime + IntTC > EndTime)
						{
							StcL = EndTime - DTime;
						}
						CDRegion NewCDRegion = new CDRegion(DTime,StcL,"");
						Vegas.Project.CDTracks.Add(NewCDRegion);
						// Reaching 99 CD tracks exits the whole method, so the split for this last
						// position does not run.
						if (Vegas.Project.CDTracks.Count ==99)
						{
							return;
						}
					}
					else
					{
						NewMarker=new Marker(DTime);
						Vegas.Project.Markers.Add(NewMarker);
					}
				}
				catch
				{
					
				}
				
				// Split tracks at new markers
				if ( doSplit == true )
				{
					// Strict comparisons mean events that start or end exactly at DTime are not
					// split.
					foreach(Track T in Vegas.Project.Tracks)
					{
						if (T.Selected == true)
						{
							foreach(TrackEvent E in new ArrayList(T.Events))
							{
								if (E.Start < DTime && E.Start + E.Length > DTime)
								{
									E.Split(DTime - E.Start);
								}
							}
						}
					}
				}
			}

		}
		
		/// <summary>
		/// With degap false, moves events on selected tracks earlier to close gaps, or to overlap
		/// by GWDefaultDissolve when DoDissolve is set. With degap true, spaces consecutive events
		/// GWDefaultDissolve apart. The work starts from zero or from the first command marker, and
		/// GapSel limits it to selected events.
		/// </summary>
		public void GapWizard(bool degap,bool DoDissolve,bool MaintainOverlaps,Timecode GWDefaultDissolve,bool GapSel,bool IgnoreCommand)
		{
			Timecode GapLength = GWDefaultDissolve;
			Timecode LastEndPoint = new Timecode("00:00:00:00");
			Timecode NewStart = LastEndPoint;
			Timecode GapNecessary=null;
			Take TempTake = null;
			Timecode TempOffset = null;
			TrackEvent TE1T = null;
			TrackEvent TE = null;

			// With GapSel, IgnoreGap starts false, so the first selected event's own start becomes
			// the reference and that event stays where it is.
			bool IgnoreGap = true;

			if (GapSel==true) IgnoreGap = false;

			// Set start time off gap wizard at command marker
			if (IgnoreCommand==false)
			{
				Markers TM = Vegas.Project.CommandMarkers;
				// Walking down means the last assignment comes from index 0, so the first command
				// marker sets the start point, and IgnoreGap is forced back to true.
				for(int Mrks=Vegas.Project.CommandMarkers.Count-1; Mrks>=0; Mrks--)
				{
					Marker M = TM[Mrks]; 
                LastEndPoint = M.Position;
                NewStart = LastEndPoint;
                IgnoreGap = true;
					
				}  

			}

			//**************************************************************************
			// go through the selected tracks
			Timecode EarliestNewStart=LastEndPoint;
			// Saved so each track restarts with the same start point and IgnoreGap state.
			bool FirstIgnoreGap = IgnoreGap;
			
				foreach (Track T in Vegas.Project.Tracks)
				{
					// Each track restarts from the same start point, so tracks are closed up
					// independently; with GapSel each starts at its own first selected event.
					LastEndPoint = NewStart;
					EarliestNewStart=LastEndPoint;
					IgnoreGap = FirstIgnoreGap;
					if (T.Selected==true)
					{
						if (degap==false)
						{
							if (MaintainOverlaps==true)

							{
								// go through events looking for gaps
								foreach(TrackEvent EL in T.Events)
								{
									if (GapSel==false || (GapSel==true && EL.Selected==true))
									{
										if (IgnoreGap == false )
										{
											LastEndPoint = EL.Start;
											IgnoreGap = true;
											
										}
										// The take offset is read before Start changes and written
										// back afterwards, so the event's media offset stays what
										// it was.
										TempTake = EL.ActiveTake;
										TempOffset = TempTake.Offset;
										if ( EL.Start >= LastEndPoint ) 
										{
											// remove any gap present
												if (DoDissolve==true)
												{
												// Example with previous end 10s, event at 14s and
												// GapLength 1s: GapNecessary is 5s and the event
												// moves to 9s, overlapping by 1s; the clamp keeps it
												// from moving before NewStart.
												GapNecessary = EL.Start - (LastEndPoint - GapLength);
										
												if (EL.Start-GapNecessary < NewStart)
												{
												GapNecessary = EL.Start - NewStart;
												}	
												}
												else
												{
												GapNecessary = EL.Start - LastEndPoint;
												}
											EL.Start = EL.Start - GapNecessary;
											
											TempTake.Offset = TempOffset;

											//remove any previous gap between neighbouring events
											for(int TEIndex = EL.Index; TEIndex < T.Events.Count; TEIndex++)
											{
												TE1T = T.Events[TEIndex];
												if (GapSel==false || (GapSel==true && TE1T.Selected==true))
												{
												if (TE1T.Start > EL.Start)
												{
													TempTake = TE1T.ActiveTake;
													TempOffset = TempTake.Offset;
													TE1T.Start = TE1T.Start - GapNecessary;
													TempTake.Offset=TempOffset;
												}
												}
											}
											
											
										}
									}
									// LastEndPoint holds the furthest end reached so far; an event
									// starting before it is an overlap and is left in place.
									if (EL.Start + EL.Length > LastEndPoint)
										LastEndPoint = EL.Start + EL.Length;
								}
							}
							else
							{
								//move entries to new array
								var A = new System.Collections.ArrayList(T.Events);
								TrackEvent LE = null;
								
							
								// The first processed event gets a zero shift, so it keeps its
								// position and only the gaps after it close.
								bool EFlag=true;
								
								foreach (TrackEvent EL in A)
								{
									if (GapSel==false || (GapSel==true && EL.Selected==true))
									{
										if (IgnoreGap == false )
										{
											LastEndPoint = EL.Start;
											IgnoreGap = true;
										}
										if (DoDissolve==true)
										{
										GapNecessary = EL.Start - (LastEndPoint - GapLength);

										if (EL.Start-GapNecessary < NewStart)
										{
											GapNecessary = EL.Start - NewStart;
										}	
										}
										else
										{
										GapNecessary = EL.Start - LastEndPoint;
										}
										if (EFlag) // remove front gap in events
										{
												GapNecessary = new Timecode(0);
												EFlag=false;
										}
										// The live event at the snapshot event's index is moved;
										// the snapshot only fixes the order of the walk.
										LE = T.Events[EL.Index];
										TempTake = LE.ActiveTake;
										TempOffset = TempTake.Offset;
										LE.Start = EL.Start - GapNecessary;
										
										TempTake.Offset=TempOffset;
										
									
									}
									// LE stays null until a qualifying event is moved; after that,
									// skipped events still advance LastEndPoint from the last
									// moved event.
									if ( LE != null)
									if (LE.Start + LE.Length > LastEndPoint)
										{
											
											LastEndPoint = LE.Start + LE.Length;
										}
								}
							}
			
						}
						else
						{
							// GAP events
							// go through events
							for(int TEIndex = 0; TEIndex < T.Events.Count - 1; TEIndex++)
							{
								// The target start for the next event is this event's end plus
								// GapLength; LastEndPoint is never advanced in this branch, so
								// only the start point limits which events are handled.
								TE1T = T.Events[TEIndex];
								Timecode GapPos = TE1T.Start + TE1T.Length + GapLength;
								if( TE1T.Start >= LastEndPoint) // if its time is greater or equal than the last end
								{
									TE = T.Events[TEIndex + 1]; // get the next event
									// Example with this event ending at 10s and GapLength 2s: a
									// next event at 15s gives -3s, at 11s gives +1s; the shift is
									// added to every later event.
									GapNecessary = GapPos - TE.Start;  // measure the gap
									if (GapPos > TE.Start)
									{
										// gap too small
										// so shuffle back
										for (int G = T.Events.Count -1; G > TEIndex ; G--)
										{
											TE = T.Events[G]; // get the next event
											TempTake = TE.ActiveTake;
											TempOffset = TempTake.Offset;
											TE.Start = TE.Start + GapNecessary;
											TempTake.Offset=TempOffset;
										}
									}
									else
									{
										// gap too large
										// so spread forward
										for (int G = TEIndex + 1; G < T.Events.Count ; G++)
										{
											TE = T.Events[G]; // get the next event
											TempTake = TE.ActiveTake;
											TempOffset = TempTake.Offset;
											TE.Start = TE.Start + GapNecessary;
											TempTake.Offset=TempOffset;
										}
									}
								}
							}
						} 	
					}
				}
		}
		
		//************* Function to apply Fades and Pans to Clips
 		public void FPWizard(bool doVolume,bool doVelocity,bool doComposite,string tFPDist,bool doTrk,bool selTrack)
		{

			// For each track, or only selected tracks with selTrack, adds four points to envelopes
			// at selection start, start plus FPDist, end minus FPDist and selection end, all at
			// the envelope's value at the selection start. Missing velocity, volume or fade
			// envelopes are created first.
			Common Common = new Common(Vegas);
			//Variables used in function
			
			Timecode FPDist = new Timecode("00:00:00:00");
 
	   	// An empty distance leaves FPDist at zero, so the inner points coincide with the outer
	   	// ones.
	   	if (tFPDist.Length > 0)
			{
				FPDist = new Timecode(tFPDist);
			}
			
			/*
			 * *********** SET UP FADES/PAN LOOPS
			 */
			foreach(Track T in Vegas.Project.Tracks)
			{
				if (selTrack==false || (selTrack==true && T.Selected==true))
				{
				if(T.IsVideo())
				{
					if (doVelocity==true)
					{
						foreach(TrackEvent E  in T.Events)
						{
							// Velocity points go only on events that strictly contain the whole
							// selection, because envelope times are relative to the event.
							if ( E.Start < Vegas.SelectionStart 
							     && (E.Start + E.Length) > (Vegas.SelectionStart + Vegas.SelectionLength) 
							    )
							{
								VideoEvent VE = (VideoEvent)E; 
							
								Envelope Vee = Common.FindVEEnvelope(VE,EnvelopeType.Velocity);
								if (Vee == null) 
								{
									Vee = new Envelope(EnvelopeType.Velocity);
									VE.Envelopes.Add(Vee);
								} 
							
								// Example: an event at 5s with the selection at 8s gives DTime 3s.
								Timecode DTime = Vegas.SelectionStart - E.Start;
							
								double CurrentLevel = Vee.ValueAt(DTime); //find current level
						
								Common.SetPoint(Vee,DTime,CurrentLevel);
								Common.SetPoint(Vee,DTime+FPDist,CurrentLevel);
								Common.SetPoint(Vee,DTime+Vegas.SelectionLength-FPDist,CurrentLevel);
								Common.SetPoint(Vee,DTime+Vegas.SelectionLength,CurrentLevel);
							}
						}
					}
				}
				if(T.IsAudio())
				{
				if (doVolume==true)
				{
					Envelope Ve = Common.FindEnvelope(T,EnvelopeType.Volume);
				
				if (Ve == null) 
				{
					Ve = new Envelope(EnvelopeType.Volume);
					T.Envelopes.Add(Ve);
				} 
		
				// Volume points go on the audio track's envelope, using the track timeline rather
				// than event-relative time.
				double CurrentLevel = Ve.ValueAt(Vegas.SelectionStart); //find current level
			
				Common.SetPoint(Ve,Vegas.SelectionStart,CurrentLevel); 
				Common.SetPoint(Ve,Vegas.SelectionStart + FPDist,CurrentLevel); 
				Common.SetPoint(Ve,Vegas.SelectionStart+Vegas.SelectionLength-FPDist,CurrentLevel);
				Common.SetPoint(Ve,Vegas.SelectionStart+Vegas.SelectionLength,CurrentLevel);
					}
				}
				if(T.IsVideo())
				{
					if (doComposite==true)
					{
					// The fade envelope of a video track gets the same four points as volume.
					Envelope Comp = Common.FindEnvelope(T,EnvelopeType.Fade);
				
				if (Comp == null) 
				{
					Comp = new Envelope(EnvelopeType.Fade);
					T.Envelopes.Add(Comp);
				} 
		
						double CurrentLevel = Comp.ValueAt(Vegas.SelectionStart); //find current level
			
						Common.SetPoint(Comp,Vegas.SelectionStart,CurrentLevel);
						Common.SetPoint(Comp,Vegas.SelectionStart + FPDist,CurrentLevel);
						Common.SetPoint(Comp,Vegas.SelectionStart + Vegas.SelectionLength - FPDist ,CurrentLevel);
						Common.SetPoint(Comp,Vegas.SelectionStart + Vegas.SelectionLength ,CurrentLevel);
					}
				}
				if (doTrk==true)
				{
					// doTrk gives the same four points to every envelope on the track, including
					// any just created above.
					foreach (Envelope E in T.Envelopes)
					{
						double CL = E.ValueAt(Vegas.SelectionStart); //find current level
			
						Common.SetPoint(E,Vegas.SelectionStart,CL); //set level at start
						Common.SetPoint(E,Vegas.SelectionStart + FPDist,CL);
						Common.SetPoint(E,Vegas.SelectionStart+Vegas.SelectionLength-FPDist,CL);
						Common.SetPoint(E,Vegas.SelectionStart+Vegas.SelectionLength,CL);
					}
				}
			
			}
			}
		}
	}
}
