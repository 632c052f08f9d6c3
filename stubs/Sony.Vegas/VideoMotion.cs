// Stand-in for the Vegas 5 scripting API (Sony.Vegas): pan/crop video motion of a video event.
using System;

namespace Sony.Vegas
{
    /// <summary>A point in media pixels (a class, so its X and Y can be set through a getter).</summary>
    public class VideoMotionVertex
    {
        public VideoMotionVertex(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
        public override string ToString() { return "(" + X + ", " + Y + ")"; }
    }

    /// <summary>The four corners of a keyframe's viewed area; the constructor copies the vertices.</summary>
    public class VideoMotionBounds
    {
        public VideoMotionBounds(VideoMotionVertex topLeft, VideoMotionVertex topRight, VideoMotionVertex bottomRight, VideoMotionVertex bottomLeft)
        {
            TopLeft = new VideoMotionVertex(topLeft.X, topLeft.Y);
            TopRight = new VideoMotionVertex(topRight.X, topRight.Y);
            BottomRight = new VideoMotionVertex(bottomRight.X, bottomRight.Y);
            BottomLeft = new VideoMotionVertex(bottomLeft.X, bottomLeft.Y);
        }

        public VideoMotionVertex TopLeft { get; private set; }
        public VideoMotionVertex TopRight { get; private set; }
        public VideoMotionVertex BottomRight { get; private set; }
        public VideoMotionVertex BottomLeft { get; private set; }
    }

    /// <summary>
    /// One pan/crop keyframe: the area of the media shown at Position (relative to the event start).
    /// The corners are the real (rotated) corners; Rotation is the angle turned so far, in radians.
    /// </summary>
    public class VideoMotionKeyframe
    {
        private Timecode position;
        internal VideoMotionKeyframes Owner;
        /// <summary>True until the corners are given; Add then fills them from the neighbouring keyframes.</summary>
        internal bool Blank = true;

        public VideoMotionKeyframe(Timecode position)
        {
            this.position = position;
            TopLeft = new VideoMotionVertex(0, 0);
            TopRight = new VideoMotionVertex(0, 0);
            BottomRight = new VideoMotionVertex(0, 0);
            BottomLeft = new VideoMotionVertex(0, 0);
        }

        /// <summary>Setting the position keeps the owning list in time order.</summary>
        public Timecode Position
        {
            get { return position; }
            set { position = value; if (Owner != null) Owner.Sort(); }
        }

        public VideoMotionVertex TopLeft { get; private set; }
        public VideoMotionVertex TopRight { get; private set; }
        public VideoMotionVertex BottomRight { get; private set; }
        public VideoMotionVertex BottomLeft { get; private set; }
        public double Rotation { get; set; }
        public float Smoothness { get; set; }

        /// <summary>The middle of the four corners (a new vertex).</summary>
        public VideoMotionVertex Center
        {
            get
            {
                return new VideoMotionVertex((TopLeft.X + TopRight.X + BottomRight.X + BottomLeft.X) / 4,
                                             (TopLeft.Y + TopRight.Y + BottomRight.Y + BottomLeft.Y) / 4);
            }
        }

        /// <summary>Sets the four corners to those of the bounds.</summary>
        public VideoMotionBounds Bounds
        {
            get { return new VideoMotionBounds(TopLeft, TopRight, BottomRight, BottomLeft); }
            set
            {
                Set(TopLeft, value.TopLeft.X, value.TopLeft.Y);
                Set(TopRight, value.TopRight.X, value.TopRight.Y);
                Set(BottomRight, value.BottomRight.X, value.BottomRight.Y);
                Set(BottomLeft, value.BottomLeft.X, value.BottomLeft.Y);
                Blank = false;
            }
        }

        /// <summary>Moves all four corners by the offset.</summary>
        public void MoveBy(VideoMotionVertex offset)
        {
            foreach (VideoMotionVertex v in Corners()) Set(v, v.X + offset.X, v.Y + offset.Y);
            Blank = false;
        }

        /// <summary>Scales the area about its centre along its own (rotated) axes.</summary>
        public void ScaleBy(VideoMotionVertex scale)
        {
            double rotation = Rotation;
            RotateBy(-rotation);
            VideoMotionVertex c = Center;
            foreach (VideoMotionVertex v in Corners()) Set(v, c.X + (v.X - c.X) * scale.X, c.Y + (v.Y - c.Y) * scale.Y);
            RotateBy(rotation);
        }

        /// <summary>Turns the corners about the centre by the angle (radians) and adds it to Rotation.</summary>
        public void RotateBy(double radians)
        {
            VideoMotionVertex c = Center;
            double cos = Math.Cos(radians), sin = Math.Sin(radians);
            foreach (VideoMotionVertex v in Corners())
            {
                double dx = v.X - c.X, dy = v.Y - c.Y;
                Set(v, (float)(c.X + dx * cos - dy * sin), (float)(c.Y + dx * sin + dy * cos));
            }
            Rotation += radians;
            Blank = false;
        }

        /// <summary>A separate keyframe with the same position, corners, rotation and smoothness.</summary>
        public VideoMotionKeyframe Clone()
        {
            VideoMotionKeyframe k = new VideoMotionKeyframe(new Timecode(position.ToMilliseconds()));
            k.CopyFrom(this, this, 0);
            k.Smoothness = Smoothness;
            return k;
        }

        /// <summary>Takes corners and rotation between a and b (t = 0 gives a, 1 gives b).</summary>
        internal void CopyFrom(VideoMotionKeyframe a, VideoMotionKeyframe b, double t)
        {
            VideoMotionVertex[] mine = Corners(), va = a.Corners(), vb = b.Corners();
            for (int i = 0; i < 4; i++)
                Set(mine[i], (float)(va[i].X + (vb[i].X - va[i].X) * t), (float)(va[i].Y + (vb[i].Y - va[i].Y) * t));
            Rotation = a.Rotation + (b.Rotation - a.Rotation) * t;
            Blank = false;
        }

        /// <summary>Shows the whole frame of the given size, unrotated.</summary>
        internal void SetFrame(float width, float height)
        {
            Set(TopLeft, 0, 0); Set(TopRight, width, 0); Set(BottomRight, width, height); Set(BottomLeft, 0, height);
            Rotation = 0;
            Blank = false;
        }

        private VideoMotionVertex[] Corners() { return new[] { TopLeft, TopRight, BottomRight, BottomLeft }; }
        private static void Set(VideoMotionVertex v, float x, float y) { v.X = x; v.Y = y; }
    }

    /// <summary>The keyframes of a video motion, kept in time order.</summary>
    public class VideoMotionKeyframes : StandInList<VideoMotionKeyframe>
    {
        private readonly VideoMotion motion;

        internal VideoMotionKeyframes(VideoMotion motion) { this.motion = motion; }

        /// <summary>
        /// Inserts by position, replacing a keyframe at the same position. A keyframe whose corners were
        /// never set takes the motion's state at its position (between its neighbours, or the full frame
        /// when the list is empty), as a keyframe added in Vegas does.
        /// </summary>
        public override void Add(VideoMotionKeyframe keyframe)
        {
            if (keyframe == null) throw new ArgumentNullException("keyframe");
            double ms = keyframe.Position.ToMilliseconds();
            if (keyframe.Blank)
            {
                VideoMotionKeyframe before = null, after = null;
                foreach (VideoMotionKeyframe k in Items)
                {
                    if (k.Position.ToMilliseconds() <= ms) before = k;
                    else if (after == null) after = k;
                }
                if (before == null && after == null) keyframe.SetFrame(motion.Width, motion.Height);
                else if (before == null || after == null) keyframe.CopyFrom(before ?? after, before ?? after, 0);
                else
                {
                    double a = before.Position.ToMilliseconds(), b = after.Position.ToMilliseconds();
                    keyframe.CopyFrom(before, after, (ms - a) / (b - a));
                }
            }
            foreach (VideoMotionKeyframe k in Items.ToArray())
                if (k != keyframe && Math.Abs(k.Position.ToMilliseconds() - ms) < 0.01) Remove(k);
            Items.Remove(keyframe);
            int i = 0;
            while (i < Items.Count && Items[i].Position.ToMilliseconds() <= ms) i++;
            Items.Insert(i, keyframe);
            keyframe.Owner = this;
        }

        public override void Remove(VideoMotionKeyframe keyframe)
        {
            if (Items.Remove(keyframe)) keyframe.Owner = null;
        }

        public override void Clear()
        {
            foreach (VideoMotionKeyframe k in Items) k.Owner = null;
            Items.Clear();
        }

        internal void Sort()
        {
            VideoMotionKeyframe[] all = Items.ToArray();
            Items.Clear();
            foreach (VideoMotionKeyframe k in all) Add(k);
        }
    }

    /// <summary>
    /// The pan/crop motion of a video event: starts with one keyframe at 0 showing the whole frame
    /// (Width x Height, the media frame size).
    /// </summary>
    public class VideoMotion
    {
        public VideoMotion() : this(720, 480) { }

        public VideoMotion(float width, float height)
        {
            Keyframes = new VideoMotionKeyframes(this);
            Reset(width, height);
        }

        public VideoMotionKeyframes Keyframes { get; private set; }
        public float Width { get; private set; }
        public float Height { get; private set; }

        /// <summary>Back to one keyframe at 0 showing the whole frame of the given size (e.g. when media is set).</summary>
        public void Reset(float width, float height)
        {
            Width = width;
            Height = height;
            Keyframes.Clear();
            Keyframes.Add(new VideoMotionKeyframe(new Timecode(0.0)));
        }

        /// <summary>A separate motion with clones of these keyframes (for event copies).</summary>
        public VideoMotion Clone()
        {
            VideoMotion copy = new VideoMotion(Width, Height);
            copy.Keyframes.Clear();
            foreach (VideoMotionKeyframe k in Keyframes) copy.Keyframes.Add(k.Clone());
            return copy;
        }
    }
}
