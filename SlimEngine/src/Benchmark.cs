/*
 * Times a block of code and shows the result in a message box when the block ends, divided by the
 * repetition count the caller gives. A GlobalTimer starts at construction. End, reached through
 * Dispose at the close of a using block, reads the elapsed time and picks a unit for it.
 */
using System;
using System.Windows.Forms;

namespace SlimEngine
{
    /// <summary>
    /// pattern: using(new Benchmark(..)) { ...code to be benchmarked...}
    /// if nrRepetitions>0 reports time per repetition
    /// </summary>
    public class Benchmark : IDisposable
    {
        GlobalTimer timer;
        string name;
        int nrRep;
        public Benchmark(string name, int nrRepetitions)
        {
            this.nrRep = nrRepetitions;
            // A count of 0 becomes 1, so the division by nrRep in End never divides by zero.
            if (nrRepetitions == 0)
                this.nrRep = 1;
            timer = new GlobalTimer();
            this.name = name;
        }

        public void End()
        {
            timer.Frame();
            double time;
            string measure;

            double etime = timer.ExactFrameTime;
            // The unit is chosen from the time per repetition, the value that is shown.
            if (etime / nrRep < 0.001)
            {
                // Example: 0.5 s over 1000 repetitions is 0.0005 s each, which is below 0.001, so
                // the value becomes 500000 and then 500 µs after the division below.
                time = etime * 1000 * 1000;
                measure = "µs";
            }
            else if (etime / nrRep < 1)
            {
                time = etime * 1000;
                measure = "ms";
            }
            else
            {
                time = etime;
                measure = "s";
            }
            time /= nrRep;

            // A temporary topmost form owns the box so that it appears in front; the modal box
            // blocks until dismissed, and then the form is closed and disposed.
            Form ownerForm = new Form();
            ownerForm.Show();
            ownerForm.TopMost = true;
            ownerForm.BringToFront();
            MessageBox.Show(ownerForm, name + ": " + time.ToString("F2") + measure);
            ownerForm.Close();
            ownerForm.Dispose();
        }

        public void Dispose()
        {
            End();
        }
    }
}
