/*
 * Applies motion and effect edits in Vegas to the selected clips on video tracks: a grid "wall"
 * layout, a rounded scale-and-spin effect with background and border copies, picture-in-picture
 * insets, a three-panel split, a twirl and a tilt. Each public method builds a fresh Common helper
 * from the stored Vegas object and walks Vegas.Project.Tracks and their events, acting only on
 * selected events. Common does the keyframe maths (scale, move, position, aspect), track lookup,
 * event copying and media generation. Numeric settings arrive as strings and are parsed with
 * Convert before any clip is touched. Every method except Tilt ends by calling Vegas.UpdateUI.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Sony.Vegas;
using Excalibur;

///	<summary>
///	PipTwirl class
///	An object that is used to do Borders, Spins, and PIPS.
///	Contains:
///		MakeWall
///		RP
///		DoPIP
///		MultiPIP
///		NewsTwirl
///		Tilt
///	</summary>

namespace Excalibur.PipTwirl
{
	public class PipTwirl
	{
		/// <summary>
		/// The only shared state: the Vegas instance given to the constructor, which each method
		/// passes on to its own Common helper.
		/// </summary>
		Vegas Vegas;
		

		////////////////////////////////////////////////
		///	<summary>
		///	PipTwirl - construct the PipTwirl object
		///	</summary>
		////////////////////////////////////////////////

		public PipTwirl(Vegas vegas)
		{
			Vegas = vegas;
		}


		/// <summary>
		/// Places the keyframes of selected clips into cells of a lvwWide by lvwHigh grid, using a
		/// cell cursor (wx, wy) that starts at (0,0). The cursor fills columns when vwGoDown is set
		/// and rows otherwise, and Done stops new clips once it wraps past the last cell. For a 2x2
		/// grid filled across rows, the cells are (1,0), then (0,1), then (1,1), and after that wx
		/// reaches 2, wy reaches 2 and Done is set.
		/// </summary>
		public void MakeWall(
			string	svwWidth,
			string	svwHeight,
			bool	vwGoDown,
			int		vwborder,
			bool	ISA,
			bool	KeepTrackSame,
			bool	DoTally,
			string	ScriptFile,
			string	TColor,
			bool	MM)
			
		{
			Common		Common	= new Common(Vegas);
			bool		Done	= false;
			int			wx		= 0;
			int			wy		= 0;
			Track		tally	= null;
			// vwborder 0 means no border, 1 keeps the Soft Edge default, and 2 to 4 choose the
			// presets below.
			bool		addBorder		= ! (vwborder == 0);
			String		borderName		= "Sony Border";
			String		borderPreset	= "Soft Edge";

			if (vwborder == 2)
			{
				borderPreset = "Bevel";
			}
			if (vwborder == 3)
			{
				borderPreset = "Solid White Border";
			}
			if (vwborder == 4)
			{
				borderPreset = "Reset to None";
			}
			
			bool	goOn	= true;
			
			int		lvwWide		= Convert.ToInt32(svwWidth);
			int		lvwHigh		= Convert.ToInt32(svwHeight);

			// Each bound (1 to 20 on both sides) is checked on its own, so several messages can
			// appear; any failure clears goOn and skips all the work below.
			if (lvwHigh < 1)
			{
				MessageBox.Show("The height cannot be less than 1");
				goOn = false;
			}

			if (lvwWide < 1)
			{
				MessageBox.Show("The width cannot be less than 1");
				goOn = false;
			}

			if (lvwHigh > 20)
			{
				MessageBox.Show("The height cannot be more than 20");
				goOn = false;
			}

			if (lvwWide > 20)
			{
				MessageBox.Show("The width cannot be more than 20");
				goOn = false;
			}

			// Any exception inside, including a missing plug-in, stops the wall with its message.
			try
			{
				if (goOn)
				{
					// Find the desired plug-in
					PlugInNode borderPlugIn = Vegas.VideoFX.GetChildByName(borderName);
					
					// The lookup runs even when addBorder is false, so a missing plug-in ends the
					// whole wall through the catch below.
					if (borderPlugIn == null)
					{
						throw new ArgumentException("could not find a plug-in", borderName);
					}

					// If more than one track has this name, the last one wins; if none does, tally
					// stays null for the DoTally branch.
					foreach (Track t in Vegas.Project.Tracks)
					{
						if (t.Name == "MasterTally2")
						{
							tally	= t;
						}
					}

					foreach(Track t in Vegas.Project.Tracks)
					{
						if (t.IsVideo()) // Test for a video track
						{
							// With DoTally on, each selected video track adds one 1-second event,
							// named after the track, to the tally track. It goes in the cell the
							// cursor holds before this track's clips move it.
							if (DoTally && t.Selected)
							{
								// The tally event starts at half the project length (5 s for a 10
								// s project), or at the tally track's length if that is already
								// larger.
								Timecode	tc	= new Timecode(Vegas.Project.Length.ToMilliseconds() / 2);

								// TColor is looked up next to the script file first, then in the
								// script folder's grandparent: for a/b/c/s.cs that is
								// a/b/c/TColor, then a/TColor.
								String		tallyPath	= Path.Combine(Path.GetDirectoryName(ScriptFile), TColor);
								
								if (! File.Exists(tallyPath))
								{
									tallyPath = Path.GetDirectoryName(ScriptFile);
									tallyPath = Path.GetDirectoryName(tallyPath);
									tallyPath = Path.Combine(Path.GetDirectoryName(tallyPath), TColor);
								}

								Media			tallyMedia	= new Media(tallyPath);
								MediaStream		tallyStream	= tallyMedia.Streams[0];

								if (tally.Length > tc)
								{
									tc	= tally.Length;
								}

								VideoEvent	tallyEvent	= new VideoEvent(tc, Timecode.FromSeconds(1.0));
								
								tally.Events.Add(tallyEvent);
								tallyEvent.MaintainAspectRatio = false;

								Take take = new Take(tallyStream);
								
								tallyEvent.Takes.Add(take);
								tallyEvent.Name	= t.Name;
								
								MediaStream Stream					= Common.GetActiveMediaStream(tallyEvent);
								Sony.Vegas.VideoStream Video		= Stream as Sony.Vegas.VideoStream;

								int		wWidth		= Video.Width;
								int		wHeight		= Video.Height;
								double	wPAR		= Video.PixelAspectRatio;
								float	prjWidth	= Vegas.Project.Video.Width; 
								float	prjHeight	= Vegas.Project.Video.Height; 
								double	prjPAR		= Vegas.Project.Video.PixelAspectRatio;
								// Display aspect of the project: pixel aspect times width over
								// height, e.g. 1.0 * 1920 / 1080 ≈ 1.778.
								double 	natAspect = prjPAR * prjWidth / prjHeight;

								VideoMotionKeyframe	kf	= tallyEvent.VideoMotion.Keyframes[0];

								Common.MatchOutputAspect(kf, wPAR, natAspect);
								
								// Only the MM variant of positioning also gets the media's pixel
								// size; the same switch is used again for the clips below.
								if (MM)
								{
									Common.PositionKeyframe2(kf, wx, wy, lvwWide, lvwHigh, ISA, wWidth, wHeight);
								}
								else
								{
									Common.PositionKeyframe(kf, wx, wy, lvwWide, lvwHigh, ISA);
								}
							}

							// Done is checked once per selected clip, so a clip that has started
							// keeps moving all its keyframes even if the grid fills part way
							// through it.
							foreach (TrackEvent ev in t.Events)
							{
								if (ev.Selected) // Found a selected clip
								{
									if (! Done)
									{
										VideoEvent							vidEvent	= (VideoEvent)ev;
										VideoMotionKeyframes				keyframes	= vidEvent.VideoMotion.Keyframes;
										MediaStream							Stream		= Common.GetActiveMediaStream(ev);
										Sony.Vegas.VideoStream				Video		= Stream as Sony.Vegas.VideoStream;
										int									width		= Video.Width;
										int									height		= Video.Height;
									
										// A new border effect is added to each clip that is
										// placed. ApplyBeforePanCrop makes it follow the clip's
										// own frame.
										if (addBorder)
										{
											Effect border		= new Effect(borderPlugIn);
											vidEvent.Effects.Add(border);
							
											if (borderPreset != null)
											{
												border.Preset = borderPreset;
												border.ApplyBeforePanCrop = true;
											}
										}

										// Without KeepTrackSame the cursor advances per keyframe,
										// so a clip with two keyframes puts them in consecutive
										// cells and animates between them.
										foreach (VideoMotionKeyframe kf in keyframes)
										{
											if (MM)
											{
												Common.PositionKeyframe2(kf, wx, wy, lvwWide, lvwHigh, ISA, width, height);
											}
											else
											{
												Common.PositionKeyframe(kf, wx, wy, lvwWide, lvwHigh, ISA);
											}
							
											if (! KeepTrackSame)
											{
												if (vwGoDown)
												{
													wy++;
											
													if (wy == lvwHigh)
													{
														wy		= 0;
														wx++;
											
														if (wx == lvwWide)
														{
															Done = true;
														}
													}
												}
												else
												{
													wx++;
											
													if (wx == lvwWide)
													{
														wx		= 0;
														wy++;
											
														if (wy == lvwHigh)
														{
															Done = true;
														}
													}
												}
											}
										}
									}
								}
							}

							// With KeepTrackSame the cursor advances once per video track, after
							// its clips, so every keyframe on a track shares one cell. This also
							// happens on tracks with no selected clip, which still use up a cell.
							if (KeepTrackSame)
							{
								if (vwGoDown)
								{
									wy++;
											
									if (wy == lvwHigh)
									{
										wy		= 0;
										wx++;
											
										if (wx == lvwWide)
										{
											Done = true;
										}
									}
								}
								else
								{
									wx++;
											
									if (wx == lvwWide)
									{
										wx		= 0;
										wy++;
											
										if (wy == lvwHigh)
										{
											Done = true;
										}
									}
								}
							}
						}
					}
					// Runs only when the size checks passed and nothing threw.
					Vegas.UpdateUI();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		////////////////////////////////////////////////
		///	<summary>
		///	RP - RoundEDge plus
		///	</summary>
		////////////////////////////////////////////////
		
		public void RP(
			string 	trpSize,
			string 	trpESize,
			string	trpBorder,
			string	trpBAngle,
			string	trpEAngle,
			bool	rpBW,
			bool	rpBlur)
		{
			// For each selected clip, this ensures tracks named Border and BG exist and copies the
			// clip to BG, adding black-and-white and/or blur to the copy. It then animates the
			// original clip from size NumBeg at angle BegAngle to NumEnd at EndAngle over its
			// length. When NumBor is not negative, a white solid on Border follows the same
			// animation, NumBor larger; with NumBeg 50 and NumBor 5 it starts at 55.
			Common		Common			= new Common(Vegas);
			VideoEvent	ev;
			float 		NumBeg 			= Convert.ToSingle(trpSize);
			float 		NumEnd 			= Convert.ToSingle(trpESize);
			float 		NumBor 			= Convert.ToSingle(trpBorder);
			float 		BegAngle		= Convert.ToSingle(trpBAngle);
			float 		EndAngle		= Convert.ToSingle(trpEAngle);
			Track		tBW				= null;
			Track		tBord			= null;
			VideoMotionKeyframes keyframes;
			VideoMotionKeyframe keyframe;

			foreach (Track t in Vegas.Project.Tracks) // Go thru all tracks
			{
				if (t.IsVideo()) // Test for a video track
				{
					foreach (TrackEvent e in t.Events) // Scan all the tracks events
					{
						if (e.Selected) // Found a selected clip
						{
							// New tracks are created with index 99 and then fetched again by name,
							// so the later code uses the instance found in the project.
							tBord = Common.FindTrack("Border");
						
							if (tBord == null)
							{
								tBord = new VideoTrack(99, "Border");
								Vegas.Project.Tracks.Add(tBord);
								tBord = Common.FindTrack("Border");
							}

							tBW	= Common.FindTrack("BG");
						
							if (tBW == null)
							{
								tBW = new VideoTrack(99, "BG");
								Vegas.Project.Tracks.Add(tBW);
								tBW = Common.FindTrack("BG");
							}

							// Clips already on the helper tracks are skipped with a message; the
							// single | compares both names.
							if (e.Track.Name == tBord.Name | e.Track.Name == tBW.Name)
							{
								MessageBox.Show("You cannot apply this effect to a clip on the 'Background' or 'Border' track. Please move this clip to a higher track.");
								continue;
							}

							// The copy is left unselected so it is not handled as a selected clip
							// if the loop reaches the BG track later.
							TrackEvent	nev	= Common.CopyEvent(e, tBW);
					
							nev.Selected	= false;
						
							ev				= nev as VideoEvent;
						
							string		fxName = null;
							string		presetName = null;

							fxName = "Sony Black and White";
							presetName = "100% Black and White";

							// Find the desired plug-in
							PlugInNode bpin = Vegas.VideoFX;
							// The black-and-white plug-in is looked up whether or not rpBW is set.
							PlugInNode childPlugInNode = bpin.GetChildByName(fxName);

							if (rpBW)
							{
								Effect bw = new Effect(childPlugInNode);
								ev.Effects.Add(bw);
							
								if (presetName != null)
								{
									bw.Preset = presetName;
								}
							}
					
							if (rpBlur)
							{
								fxName = "Sony Gaussian Blur";
								presetName = "Medium Blur";
						
								bpin = Vegas.VideoFX;
								childPlugInNode = bpin.GetChildByName(fxName);
							
								Effect blur = new Effect(childPlugInNode);
								ev.Effects.Add(blur);
							
								if (presetName != null)
								{
									blur.Preset = presetName;
								}
							}

							// ev goes back to the original clip: scale and spin are applied to it,
							// not to the background copy.
							ev			= (VideoEvent) e;
							keyframes	= ev.VideoMotion.Keyframes;
						
							// The added keyframe at the clip's length is keyframes[1] only if the
							// clip had a single keyframe, at its start.
							keyframes.Add(new VideoMotionKeyframe(e.Length));
							keyframe = keyframes[0];
						
							Common.ScaleKeyframe(keyframe, NumBeg, BegAngle);
						
							keyframe = keyframes[1];
						
							Common.ScaleKeyframe(keyframe, NumEnd, EndAngle);
						
							// A negative border size skips the white solid; 0 gives a solid the
							// same size as the clip.
							if (NumBor >= 0.0)
							{
								fxName		= "Sony Solid Color";
								Media m		= Common.CreateGeneratedMedia(fxName, "White");

								MediaStream	g = m.Streams[0];
						
								ev			= new VideoEvent(e.Start, e.Length);
								tBord.Events.Add(ev);

								Take newTake = new Take(g);
								ev.Takes.Add(newTake);

								ev.VideoMotion.Keyframes.Add(new VideoMotionKeyframe(e.Length));
								keyframes = ev.VideoMotion.Keyframes;
						
								float	num = NumBeg + NumBor;
								keyframe = keyframes[0];

								Common.ScaleKeyframe(keyframe, num, BegAngle);

								num = NumEnd + NumBor;
								keyframe = keyframes[1];
						
								Common.ScaleKeyframe(keyframe, num, EndAngle);
							}
						}
					}
				}
			}
			Vegas.UpdateUI();
		}


		/// <summary>
		/// Shrinks each selected clip to Size percent and moves it to corner pipLoc through Common.
		/// With SelArea set, this is limited to the timeline selection: keyframes at the selection
		/// edges keep the clip's current motion, and inner keyframes selLen in from each edge carry
		/// the inset. The clip therefore moves into the inset over selLen and back out over selLen.
		/// </summary>
		public void DoPIP(
			string	pipSize,
			int		pipLoc,
			int		pipborder,
			bool	SelArea,
			string	SelTime)
		{
			Common		Common	= new Common(Vegas);
			float 		Size 	= Convert.ToSingle(pipSize);
			// SelTime is parsed as a timecode string and gives the ramp length at each end of the
			// selection.
			Timecode	selLen	= new Timecode(SelTime);
			String		sbMT	= "Sony Border";
			String		pBord	= "Soft Edge";

			// pipborder 1 keeps Soft Edge; 0 means no border, through the check in the whole-clip
			// branch.
			if (pipborder == 2)
			{
				pBord = "Bevel";
			}
			if (pipborder == 3)
			{
				pBord = "Solid White Border";
			}

			// Find the desired plug-in
			PlugInNode bpin = Vegas.VideoFX;
			PlugInNode fx = bpin.GetChildByName(sbMT);

			// A missing border plug-in only shows a message; the insets are still made, without
			// borders.
			if (fx == null)
			{
				MessageBox.Show("could not find a plug-in named: '" + sbMT + "'");
			}

			foreach(Track t in Vegas.Project.Tracks)
			{
				if (t.IsVideo()) // Test for a video track
				{
					foreach(TrackEvent ev in t.Events)
					{
						if (ev.Selected) // Found a selected clip
						{
							VideoEvent vEv = (VideoEvent)ev;
							VideoMotionKeyframes keyframes = vEv.VideoMotion.Keyframes;
						
							if (SelArea)
							{
								VideoMotionKeyframe keyframe;
								VideoMotionKeyframe	kf2;

								// The selection must hold both ramps, e.g. at least 2 s for a 1 s
								// selLen. The return ends the method at once, leaving clips
								// already handled changed and skipping UpdateUI.
								if (Vegas.SelectionLength < selLen + selLen)
								{
									MessageBox.Show("The current selection area is too small");
									return;
								}
								
								// Walks backwards so that Remove does not shift unvisited indexes.
								// It clears old keyframes at the four target positions, which are
								// relative to the clip start: a clip at 10 s, a selection from 12
								// s to 18 s and a 1 s selLen give 2, 8, 3 and 7 s.
								for (int i = keyframes.Count -1; i >= 0; i--)
								{
									keyframe = keyframes[i];

									if (keyframe.Position == Vegas.SelectionStart - ev.Start)
									{
										keyframes.Remove(keyframe);
									}

									if (keyframe.Position == Vegas.SelectionStart + Vegas.SelectionLength - ev.Start)
									{
										keyframes.Remove(keyframe);
									}

									if (keyframe.Position == Vegas.SelectionStart - ev.Start + selLen)
									{
										keyframes.Remove(keyframe);
									}

									if (keyframe.Position == Vegas.SelectionStart + Vegas.SelectionLength - ev.Start - selLen)
									{
										keyframes.Remove(keyframe);
									}
								}

								kf2 = new VideoMotionKeyframe(Vegas.SelectionStart - ev.Start);
								keyframes.Add(kf2);

								kf2 = new VideoMotionKeyframe(Vegas.SelectionStart + Vegas.SelectionLength - ev.Start);
								keyframes.Add(kf2);
						
								kf2 = new VideoMotionKeyframe(Vegas.SelectionStart - ev.Start + selLen);
								keyframes.Add(kf2);
								// Both inner keyframes are added before either is shrunk, since a
								// new keyframe takes the motion's state at its position.
								keyframe = new VideoMotionKeyframe(Vegas.SelectionStart + (Vegas.SelectionLength) - ev.Start - selLen);
								keyframes.Add(keyframe);
								Common.ScaleKeyframe(kf2, Size, 0);
								Common.MoveKeyframe(kf2, pipLoc, Size);

								Common.ScaleKeyframe(keyframe, Size, 0);
								Common.MoveKeyframe(keyframe, pipLoc, Size);
							}
							else
							{
								// The border is applied only for a whole-clip inset, not the
								// selection-ramp version, and only when its plug-in was found.
								if (pipborder > 0 && fx != null)
								{
									Effect bord = new Effect(fx);
									vEv.Effects.Add(bord);
							
									if (pBord != null)
									{
										bord.Preset = pBord;
										bord.ApplyBeforePanCrop = true;
									}
								}
							
								// Without SelArea every existing keyframe gets the same size and
								// corner, so the inset holds still for the whole clip.
								for (int i = 0; i < keyframes.Count; i++)
								{
									VideoMotionKeyframe keyframe = keyframes[i];
									Common.ScaleKeyframe(keyframe, Size, 0);
									Common.MoveKeyframe(keyframe, pipLoc, Size);
								}
							}
						}
					}
				}
			}
			Vegas.UpdateUI();
		}


		/// <summary>
		/// Builds a three-panel layout from each selected clip. It ensures tracks wLeft, wRight and
		/// wBG exist, and puts a black-and-white copy on wBG. For WS 0 to 2 it also makes bordered
		/// left and right copies, borders the original, and scales and offsets all three. For WS 0
		/// and 1 it staggers their start times. Any other WS value leaves only the background copy.
		/// </summary>
		public void MultiPIP(int WS)
		{
			Common				Common		= new Common(Vegas);
			float				Width		= Vegas.Project.Video.Width;
			float				Height		= Vegas.Project.Video.Height;
			VideoMotionKeyframes		keyframes	= null;
			VideoMotionKeyframe		keyframe	= null;
			TrackEvent			LEvent		= null;
			TrackEvent			REvent		= null;
				
			foreach (Track t in Vegas.Project.Tracks)
			{
				if (t.IsVideo())
				{
					foreach(TrackEvent ev in t.Events)
					{
						if (ev.Selected)
						{
							Track		tLeft	= Common.FindTrack("wLeft");
							Track		tRight	= Common.FindTrack("wRight");
							Track		tBW		= Common.FindTrack("wBG");
						
							if (tLeft == null)
							{
								tLeft = new VideoTrack(99, "wLeft");
								Vegas.Project.Tracks.Add(tLeft);
								tLeft = Common.FindTrack("wLeft");
							}

							if (tRight == null)
							{
								tRight = new VideoTrack(99, "wRight");
								Vegas.Project.Tracks.Add(tRight);
								tRight = Common.FindTrack("wRight");
							}
						
							if (tBW == null)
							{
								tBW = new VideoTrack(99, "wBG");
								Vegas.Project.Tracks.Add(tBW);
								tBW = Common.FindTrack("wBG");
							}

							if (ev.Track.Name == tLeft.Name | ev.Track.Name == tRight.Name | ev.Track.Name == tBW.Name)
							{
								MessageBox.Show("You cannot apply this effect to a clip on the 'Background', " +
									"'Left', or 'Right' tracks. Please move this clip to a higher track.");
								continue;
							}

							// Left unselected so the copy is not processed again if the loop
							// reaches wBG.
							TrackEvent nev	= Common.CopyEvent(ev, tBW);

							nev.Selected	= false;

							VideoEvent vid	= (VideoEvent) nev;
							String	fxName	= "Sony Black and White";
							String presetName = "100% Black and White";

							// Find the desired plug-in
							PlugInNode bpin = Vegas.VideoFX;
							PlugInNode childPlugInNode = bpin.GetChildByName(fxName);
							Effect bw = new Effect(childPlugInNode);
							
							vid.Effects.Add(bw);
							
							if (presetName != null)
							{
								bw.Preset = presetName;
							}

							// Horizontal offset for the side copies: 1.2 times the project width,
							// e.g. 1920 gives 2304; the left copy uses +dist and the right copy
							// -dist.
							float dist = Width + Width / 5;
							
							if (WS == 0 || WS == 1 || WS == 2)
							{
								LEvent	=	Common.CopyEvent(ev, tLeft);
								LEvent.Selected	= false;

								vid		= (VideoEvent) LEvent;
								fxName	= "Sony Border";
								presetName = "Solid White Border";

								// Find the desired plug-in
								bpin = Vegas.VideoFX;
								childPlugInNode = bpin.GetChildByName(fxName);
								Effect bord = new Effect(childPlugInNode);
							
								vid.Effects.Add(bord);

								if (presetName != null)
								{
									bord.Preset = presetName;
									bord.ApplyBeforePanCrop = true;
								}
							
								keyframes=vid.VideoMotion.Keyframes;
								keyframe = keyframes[0];
								Common.ScaleKeyframe(keyframe, 23, 0);

								VideoMotionVertex o = new VideoMotionVertex(dist, 0);

								// With WS 2 the offset goes only on a new keyframe at the clip's
								// end, so the copy slides across the clip's length; WS 0 and 1
								// apply it to the first keyframe and it holds still.
								if (WS == 2)
								{
									keyframes.Add(new VideoMotionKeyframe(ev.Length));
									keyframe = keyframes[1];
									keyframe.MoveBy(o);
								}
								else
								{
									keyframe = keyframes[0];
									keyframe.MoveBy(o);
								}
							}
							
							if (WS == 0 || WS == 1 || WS == 2)
							{
								REvent	=	Common.CopyEvent(ev, tRight);
								REvent.Selected	= false;
							
								vid		= (VideoEvent) REvent;
								fxName	= "Sony Border";
								presetName = "Solid White Border";

								// Find the desired plug-in
								bpin = Vegas.VideoFX;
								childPlugInNode = bpin.GetChildByName(fxName);
								Effect bord = new Effect(childPlugInNode);
							
								vid.Effects.Add(bord);

								if (presetName != null)
								{
									bord.Preset = presetName;
									bord.ApplyBeforePanCrop = true;
								}
							
								keyframes=vid.VideoMotion.Keyframes;

								// WS 1 makes the right copy larger (60) and offsets it only
								// dist/5, e.g. 2304 / 5 = 460.8; WS 0 and 2 use 23 for every
								// panel.
								if (WS == 0 || WS == 2)
								{
									keyframe = keyframes[0];
									Common.ScaleKeyframe(keyframe, 23, 0);
								}
								else
								{
									keyframe = keyframes[0];
									Common.ScaleKeyframe(keyframe, 60, 0);
								}
							
								float o1 = -dist;

								if (WS == 1)
								{
									o1 = -(dist / 5);
								}

								VideoMotionVertex o = new VideoMotionVertex(o1, 0);
							
								if (WS == 2)
								{
									keyframes.Add(new VideoMotionKeyframe(ev.Length));
									keyframe = keyframes[1];
									keyframe.MoveBy(o);
								}
								else
								{
									keyframe = keyframes[0];
									keyframe.MoveBy(o);
								}
							}

							// The original clip becomes the centre panel: bordered and scaled,
							// with no offset.
							if (WS == 0 || WS == 1 || WS == 2)
							{
								vid		= (VideoEvent) ev;
								fxName	= "Sony Border";
								presetName = "Solid White Border";

								// Find the desired plug-in
								bpin = Vegas.VideoFX;
								childPlugInNode = bpin.GetChildByName(fxName);
								Effect bord = new Effect(childPlugInNode);
							
								vid.Effects.Add(bord);

								if (presetName != null)
								{
									bord.Preset = presetName;
									bord.ApplyBeforePanCrop = true;
								}
							
								keyframes=vid.VideoMotion.Keyframes;
								if (WS == 0 || WS == 2)
								{
									keyframe = keyframes[0];
									Common.ScaleKeyframe(keyframe, 23, 0);
								}
								else
								{
									keyframe = keyframes[0];
									Common.ScaleKeyframe(keyframe, 40, 0);
								}
							}

							// Staggers the panels by hold, a tenth of the clip length. For a clip
							// at 0 s lasting 10 s with WS 0: left runs 1–7 s, centre 2–8 s and
							// right 3–9 s. With WS 1 all three run to 10 s, starting at 1, 2 and 3
							// s.
							if (WS == 0 || WS == 1)
							{
								double sTC = ev.Start.ToMilliseconds();
								double lTC = ev.Length.ToMilliseconds();
								Timecode hold = new Timecode(lTC / 10);
								double hTC = hold.ToMilliseconds();

								double newVal = sTC + hTC;
								double newLen = lTC - hTC - hTC - hTC - hTC;
								
								// Two calls: the first moves the start while keeping the full
								// length, and the second sets the shortened length from that new
								// start.
								LEvent.AdjustStartLength(new Timecode(newVal), new Timecode(lTC), false);
								
								if (WS == 0)
								{
									LEvent.AdjustStartLength(LEvent.Start, new Timecode(newLen), true);
								}
								else
								{
									newLen = lTC - hTC;
									LEvent.AdjustStartLength(LEvent.Start, new Timecode(newLen), true);
								}
						

								newVal = sTC + hTC + hTC;
								newLen = lTC - hTC - hTC - hTC - hTC;
								ev.AdjustStartLength(new Timecode(newVal), new Timecode(lTC), false);
								
								if (WS == 0)
								{
									ev.AdjustStartLength(ev.Start, new Timecode(newLen), true);
								}
								else
								{
									newLen = lTC - hTC - hTC;
									ev.AdjustStartLength(ev.Start, new Timecode(newLen), true);
								}
						
								newVal = sTC + hTC + hTC + hTC;
								newLen = lTC - hTC - hTC - hTC - hTC;
								REvent.AdjustStartLength(new Timecode(newVal), new Timecode(lTC), false);
								
								if (WS == 0)
								{
									REvent.AdjustStartLength(REvent.Start, new Timecode(newLen), true);
								}
								else
								{
									newLen = lTC - hTC - hTC - hTC;
									REvent.AdjustStartLength(REvent.Start, new Timecode(newLen), true);
								}
							}
						}
					}
				}
			}
			Vegas.UpdateUI();
		}


		/// <summary>
		/// For each selected clip, this adds a keyframe at the point where the last holdPercent of
		/// the clip begins: a 10 s clip with 20 gives 8 s. The first keyframe gets BegSize and 360
		/// * NumSpins degrees (2 spins gives 720), and keyframes[1] gets EndSize at 0 degrees, so
		/// the clip spins down to rest and then holds. keyframes[1] is the new one only when the
		/// clip began with a single keyframe.
		/// </summary>
		public void NewsTwirl(
			string	tntBegSize,
			string	tntEndSize,
			string	tntNumSpins,
			string	tNoSpin)
		{
			Common Common	= new Common(Vegas);
			float BegSize 	= Convert.ToSingle(tntBegSize);
			float EndSize 	= Convert.ToSingle(tntEndSize);
			float NumSpins	= Convert.ToSingle(tntNumSpins);
			float holdPercent	= Convert.ToSingle(tNoSpin);

			foreach (Track t in Vegas.Project.Tracks)
			{
				if (t.IsVideo()) // Test for a video track
				{
					foreach(TrackEvent ev in t.Events)
					{
						if (ev.Selected) // Found a selected clip
						{
							VideoEvent vEv				= (VideoEvent)ev;
							VideoMotionKeyframes keyframes	= vEv.VideoMotion.Keyframes;
							double holdTC				= ev.Length.ToMilliseconds() - ev.Length.ToMilliseconds() * (holdPercent / 100d);
							Timecode nHold				= new Timecode(holdTC);
							VideoMotionKeyframe NKey	= new VideoMotionKeyframe(nHold);
							keyframes.Add(NKey);

							VideoMotionKeyframe keyframe	= keyframes[0];
							Common.ScaleKeyframe(keyframe, BegSize, 360 * NumSpins);

							keyframe = keyframes[1];
							Common.ScaleKeyframe(keyframe, EndSize, 0);

						}
					}
				}			
			}
			Vegas.UpdateUI();
		}


		/// <summary>
		/// Sets every keyframe of each selected video event to scale 100 at angle tAngle, checking
		/// the event rather than the track for video. It does not call UpdateUI afterwards.
		/// </summary>
		public void Tilt(
			string	tspAngle)
		{
			Common Common		= new Common(Vegas);
			float tAngle 	= Convert.ToSingle(tspAngle);

			foreach (Track t in Vegas.Project.Tracks)
			{
				foreach(TrackEvent ev in t.Events)
				{
					if (ev.Selected && ev.IsVideo())
					{
						VideoEvent vEv		= (VideoEvent)ev;
						VideoMotionKeyframes keyframes	= vEv.VideoMotion.Keyframes;

						for (int i = 0; i < keyframes.Count; i++)
						{
							VideoMotionKeyframe keyframe = keyframes[i];
							Common.ScaleKeyframe(keyframe, 100, tAngle);
						}
					}
				}
			}
		}
	}
}
