/*
 * Converts every file named after the output folder with one shared profile, then reports the run.
 * The profile is built once and serialized to XML, and that string is attached to each job. One
 * job object is cleared, refilled for each source and passed to AddJob. Event handlers go onto the
 * converter's event provider after the queue is filled and before EncRun. Once EncRun returns, the
 * provider is disposed and the state interface is read for the final state and progress.
 */
namespace HDX4MediaConverter.Example
{
    using System;
    using System.IO;

    /// <summary>
    /// Converts each source file into the output folder: builds a two-pass profile, a file job per
    /// source with a video and an audio stream and a title tag, queues them, runs the queue and
    /// prints each event, the final state and progress, and the files written.
    /// Usage: &lt;output folder&gt; &lt;source file&gt;...
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Fewer than two arguments leaves no source file to convert, so exit code 2 marks a
            // usage error; a completed run returns 0.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: <output folder> <source file>...");
                return 2;
            }
            // The folder is made absolute so every target path built from it is absolute too;
            // CreateDirectory does nothing when the folder already exists.
            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(folder);

            CHDX4MediaConverterSampleProfileImpl profile = new CHDX4MediaConverterSampleProfileImpl();
            // The custom template starts the profile and the setters below fill in its options, so
            // the XML is read only after the last of them.
            profile.CreateProfile(EBEProfileTemplates.eEBPT_CUSTOM);
            profile.SetQuality(EBEProfileQualitySteps.eEBPTQS_HIGH);
            profile.SetProcessingPass(EBEProfileProcessingPass.eEBPPS_TWO);
            profile.SetFrameSize(640, 480);
            profile.SetVideoBitrate(1500);
            // The first argument picks audio stream 1, the stream number the profile writes on its
            // audio element.
            profile.SetAudioBitrate(1, 128);
            string xmlProfile;
            profile.GetProfile(out xmlProfile);

            CHDX4MediaConverterImpl converter = new CHDX4MediaConverterImpl();
            CHDX4MediaConverterJobImpl job = new CHDX4MediaConverterJobImpl();
            for (int i = 1; i < args.Length; i++)
            {
                string source = Path.GetFullPath(args[i]);
                // Clear empties the reused job before it is refilled, including its streams, meta
                // tags and profile, so nothing from the previous source is carried over.
                job.Clear();
                // The target keeps the source's file name inside the output folder, so /in/a.avi
                // becomes <folder>/a.avi, and two sources with the same name get the same target.
                job.CreateFileJob(Path.Combine(folder, Path.GetFileName(source)), source, 0, 0);
                job.AddVideoStream(0, 0);
                job.AddAudioStream(1, 0);
                // The title tag is the file name without its extension: for /in/a.avi it is just
                // a.
                job.AddMetaInfo("title", Path.GetFileNameWithoutExtension(source));
                job.SetProfile(xmlProfile);
                converter.AddJob(job);
            }

            // Handlers are attached after queueing and before EncRun, which raises the events
            // while it runs.
            _IHDX4MediaConverterEventSink_Event events = ComEvents.Of<_IHDX4MediaConverterEventSink_Event>(converter);
            events.OnStart += () => Console.WriteLine("OnStart");
            events.OnProgress += (all, one, pass, number, count, written, size, target, source, isFile, isDVD, passIndex, passes) =>
                Console.WriteLine("OnProgress job {0}/{1} pass {2}/{3}: {4}% of the pass, {5}% of the job, {6}% of all ({7} of {8} bytes)", number, count, passIndex, passes, pass, one, all, written, size);
            events.OnError += (hr, description) => Console.WriteLine("OnError 0x{0:X8}: {1}", hr, description);
            events.OnStop += hr => Console.WriteLine("OnStop 0x{0:X8}", hr);
            // Disposing the provider after EncRun returns drops the handlers before the final
            // state is read.
            converter.EncRun();
            ((IDisposable)events).Dispose();

            IHDX4MediaConverterState state = (IHDX4MediaConverterState)converter;
            EBEWorkState workState;
            int jobsProgress, jobProgress, passProgress, jobNumber, jobsCount, isMediaFile, isDVD, passIndex, passCount;
            long written, fullSize;
            string targetFile, sourceFile;
            state.GetState(out workState);
            // GetProgress reports on the last job processed, so the printed target is the last
            // source's output; a failed run shows only in the printed OnError and OnStop codes,
            // since the exit code is 0 either way.
            state.GetProgress(out jobsProgress, out jobProgress, out passProgress, out jobNumber, out jobsCount, out written, out fullSize, out targetFile, out sourceFile, out isMediaFile, out isDVD, out passIndex, out passCount);
            Console.WriteLine("state {0}, {1}% of all jobs, last job {2} of {3}: {4}", workState, jobsProgress, jobNumber, jobsCount, targetFile);
            // Every file in the folder is listed, including any that were there before the run.
            foreach (string file in Directory.GetFiles(folder))
            {
                Console.WriteLine("wrote {0} ({1} bytes)", file, new FileInfo(file).Length);
            }
            return 0;
        }
    }
}
