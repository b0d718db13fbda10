namespace WaveFile
{
    /// <summary>
    /// Enthält zwei double Arrays für die einzelnen Channels.
    /// </summary>
    public class WaveDouble
    {
        public double[] Left;
        public double[] Right;

        /// <summary>
        /// Only used for the component.
        /// </summary>
        public WaveDouble()
        {
        }

        public WaveDouble(double[] l, double[] r)
        {
            this.Left = l;
            this.Right = r;
        }

        /// <summary>
        /// Scales both channels in place, so 0.5 halves every sample. Right may be null for mono,
        /// but Left must be set.
        /// </summary>
        public void Multiplicate(double val)
        {
            for (int i = 0; i < this.Left.Length; i++)
            {
                this.Left[i] *= val;
            }

            if (this.Right != null)
            {
                for (int i = 0; i < this.Right.Length; i++)
                {
                    this.Right[i] *= val;
                }
            }
        }
    }
}
