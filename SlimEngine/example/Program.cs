/*
 * Sets up a 640×480 form and hands it, with an ExampleApplication, to Framework's Run. Init
 * creates the graphics, the quad, the screenshot helper and the Assimp model, and returns false
 * when the loader gives no data or the preload fails. Frame draws until the counter reaches
 * FramesToRender; the call that reaches it saves the PNG and closes the form. Terminate disposes
 * what Init made and then shuts SlimGraphics down.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using SlimEngine;
using SlimEngineAssimp;

namespace SlimEngineExample
{
    /// <summary>
    /// Renders a quad from the geometry factory and a model loaded through Assimp for a few frames,
    /// saves a screenshot of the back buffer and closes the window.
    /// </summary>
    class ExampleApplication : IApplication
    {
        const int FramesToRender = 5;
        readonly Form form;
        SlimGraphics graphics;
        SceneObject quad;
        AssimpModel model;
        ScreenshotFacility screenshots;
        int frames;

        public ExampleApplication(Form form)
        {
            this.form = form;
        }

        public bool Run
        {
            get { return frames < FramesToRender; }
        }

        public bool Init()
        {
            graphics = new SlimGraphics(form, true, false, true, new Vector3(0, 0, -5), Vector3.Zero, true, false, form.ClientSize);
            quad = new SceneObject(graphics.Factory.CreateQuad<PositionTextured>(2));
            screenshots = new ScreenshotFacility(graphics.Pool, graphics.Device);

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models", "model.obj");
            AssimpModelData data = AssimpLoader.Instance.Load(file);
            if (data == null)
            {
                Console.WriteLine("Could not load " + file);
                return false;
            }
            model = new AssimpModel(data, true);
            string error;
            // The callback prints the progress value it is given times 100 with a percent sign.
            bool preloaded = model.Preload(graphics.Pool, p => Console.WriteLine("Textures loaded: " + p * 100 + "%"), out error);
            Console.WriteLine("Loaded " + data + "; preloaded: " + preloaded + (error == "" ? "" : ", error: " + error));
            return preloaded;
        }

        public void Frame()
        {
            // Calls after the last counted frame draw nothing, so the screenshot and the Close
            // happen only once.
            if (!Run)
            {
                return;
            }
            Renderer renderer = graphics.Renderer;
            renderer.Begin();
            renderer.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.CornflowerBlue);
            quad.Render(renderer);
            model.Render(renderer);
            renderer.End();
            frames++;

            // Checked again after the increment: with FramesToRender at 5, the fifth drawn frame
            // brings frames to 5, saves the back buffer to a PNG and closes the form.
            if (!Run)
            {
                string file = Path.Combine(Path.GetTempPath(), "slimengine-example.png");
                screenshots.SaveScreenshotToPngFile(file);
                Console.WriteLine("Rendered " + frames + " frames of " + graphics.Renderer.BackBufferWidth + "x"
                    + graphics.Renderer.BackBufferHeight + "; screenshot saved to " + file);
                form.Close();
            }
        }

        public void Terminate()
        {
            // graphics is null when Init never reached it. model can still be null when the load
            // failed after graphics, screenshots and quad were made, hence its own check.
            if (graphics != null)
            {
                screenshots.Dispose();
                if (model != null)
                {
                    model.Dispose();
                }
                quad.Dispose();
                graphics.Dispose();
            }
            // Runs even when Init failed before creating the graphics.
            SlimGraphics.Shutdown();
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "SlimEngine example", ClientSize = new Size(640, 480) };
            new Framework(form, new ExampleApplication(form)).Run();
        }
    }
}
