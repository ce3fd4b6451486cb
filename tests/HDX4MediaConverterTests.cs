/*
 * Tests the converter, the job, the sample profile and the state interface in-process. xUnit
 * builds the class anew for each test, so every test gets a fresh converter, job and event log and
 * its own empty temp folder. Jobs and profiles are checked through the XML they serialize to. Runs
 * copy a 100-byte source and are checked through the state interface, the written file and the
 * ordered strings the handlers append to heard. The assertions directly after EncRun rely on its
 * handlers being called before it returns.
 */
namespace HDX4MediaConverter.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using Xunit;

    public class HDX4MediaConverterTests
    {
        private readonly CHDX4MediaConverterImpl converter = new CHDX4MediaConverterImpl();
        private readonly CHDX4MediaConverterJobImpl job = new CHDX4MediaConverterJobImpl();
        private readonly List<string> heard = new List<string>();
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Returns the provider so a test can remove handlers or dispose it; hr prints in unpadded
        /// hex, so a zero result is logged as stop 0.
        /// </summary>
        private _IHDX4MediaConverterEventSink_Event Listen()
        {
            _IHDX4MediaConverterEventSink_Event events = ComEvents.Of<_IHDX4MediaConverterEventSink_Event>(this.converter);
            events.OnStart += () => this.heard.Add("start");
            events.OnError += (hr, description) => this.heard.Add("error " + hr.ToString("X") + " " + description);
            events.OnStop += hr => this.heard.Add("stop " + hr.ToString("X"));
            return events;
        }

        /// <summary>
        /// Queues a file job that copies a source of 100 bytes to target.
        /// </summary>
        private void Queue(string target, string profile = "")
        {
            // Every call rewrites the same source path, so two queued jobs read one 100-byte file
            // of zeros.
            string source = Path.Combine(this.folder, "source");
            File.WriteAllBytes(source, new byte[100]);
            this.job.CreateFileJob(Path.Combine(this.folder, target), source, 0, 0);
            this.job.SetProfile(profile);
            this.converter.AddJob(this.job);
        }

        [Fact]
        public void DescribesAJob()
        {
            // The second Create call replaces the CD job with a DVD job, and ClearMetaInfo drops
            // old but keeps the streams. The XML escapes & and quotes, prints 1.5 as is and embeds
            // the profile string verbatim as a child element.
            string xml;
            this.job.CreateAudioCDJob("t", "s", 1, 0, 0);
            this.job.CreateDVDJob("a&b.mkv", "/dev/dvd", 2, 1.5, 60);
            this.job.AddVideoStream(1, 0);
            this.job.AddAudioStream(2, 1);
            this.job.AddSubpictureStream(3, 0);
            this.job.AddMetaInfo("old", "gone");
            this.job.ClearMetaInfo();
            this.job.AddMetaInfo("title", "\"Film\"");
            this.job.SetProfile("<profile/>");
            this.job.Get(out xml);
            Assert.Equal("<job kind=\"dvd\" target=\"a&amp;b.mkv\" source=\"/dev/dvd\" number=\"2\" start=\"1.5\" end=\"60\"><video id=\"1\" direct=\"0\"/><audio id=\"2\" direct=\"1\"/><subpicture id=\"3\" direct=\"0\"/><meta name=\"title\" tag=\"&quot;Film&quot;\"/><profile/></job>", xml);
            // After Clear, every attribute is empty or 0 and no child elements remain.
            this.job.Clear();
            this.job.Get(out xml);
            Assert.Equal("<job kind=\"\" target=\"\" source=\"\" number=\"0\" start=\"0\" end=\"0\"></job>", xml);
        }

        [Fact]
        public void ReadsAJobBack()
        {
            IHDX4MediaConverterJobInfo info = (IHDX4MediaConverterJobInfo)this.job;
            string target, source;
            int track, id, direct;
            double start, end;
            uint videos, audios, subpictures;
            this.job.CreateAudioCDJob("t.mp3", "/dev/cdrom", 4, 2, 3);
            this.job.AddAudioStream(7, 1);
            info.GetAudioCDJob(out target, out source, out track, out start, out end);
            info.GetNumberOfVideoStreams(out videos);
            info.GetNumberOfAudioStreams(out audios);
            info.GetNumberOfSubpictureStreams(out subpictures);
            info.GetAudioStreamInfo(0, out id, out direct);
            // Boxed values are compared, so the expected types must match exactly: 2.0 as double,
            // 0u as uint, 4 as int.
            Assert.Equal(new object[] { "t.mp3", "/dev/cdrom", 4, 2.0, 3.0, 0u, 1u, 0u, 7, 1 }, new object[] { target, source, track, start, end, videos, audios, subpictures, id, direct });
            // With one audio stream, index 1 is past the end and is refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => info.GetAudioStreamInfo(1, out id, out direct));
            // Asking a CD job for DVD details fails with a COMException instead.
            Assert.Throws<COMException>(() => info.GetDVDJob(out target, out source, out track, out start, out end));
        }

        [Fact]
        public void BuildsAProfile()
        {
            CHDX4MediaConverterSampleProfileImpl profile = new CHDX4MediaConverterSampleProfileImpl();
            string built, read, reset, cleared;
            profile.CreateProfile(EBEProfileTemplates.eEBPT_IPOD);
            profile.SetQuality(EBEProfileQualitySteps.eEBPTQS_HIGH);
            profile.SetFrameSize(320, 240);
            profile.SetProcessingPass(EBEProfileProcessingPass.eEBPPS_TWO);
            profile.SetVideoBitrate(768);
            profile.SetSplitSize(3000000000);
            profile.SetFrameRate(29.97);
            profile.SetAudioBitrate(1, 128);
            profile.SetStereoMode(1, EBEProfileStereoMode.eEBPSM_JSTEREO);
            profile.SetAudioSampleRate(1, 44100);
            profile.GetProfile(out built);
            profile.ClearOptions();
            profile.GetProfile(out cleared);
            // Loading the built XML and then calling ResetOptions discards the later bitrate of 1,
            // so read must equal built.
            profile.CreateProfileFromXML(built);
            profile.SetVideoBitrate(1);
            profile.ResetOptions();
            profile.GetProfile(out read);
            // ResetOptions after CreateProfile(PSP) zeroes the options, the low quality included,
            // but keeps the template.
            profile.CreateProfile(EBEProfileTemplates.eEBPT_PSP);
            profile.SetQuality(EBEProfileQualitySteps.eEBPTQS_LOW);
            profile.ResetOptions();
            profile.GetProfile(out reset);
            // The enums serialize as numbers: the iPod template as 4, high quality as 2, two
            // passes as 2 and joint stereo as 2.
            Assert.Equal("<profile template=\"4\" quality=\"2\" width=\"320\" height=\"240\" pass=\"2\" videoBitrate=\"768\" splitSize=\"3000000000\" frameRate=\"29.97\"><audio stream=\"1\" bitrate=\"128\" stereo=\"2\" sampleRate=\"44100\"/></profile>", built);
            Assert.Equal(built, read);
            // ClearOptions zeroes every option and drops the audio element but leaves template 4.
            Assert.Equal("<profile template=\"4\" quality=\"0\" width=\"0\" height=\"0\" pass=\"0\" videoBitrate=\"0\" splitSize=\"0\" frameRate=\"0\"></profile>", cleared);
            // The only "4" in cleared is the template, so the Replace swaps it for the PSP
            // template's 1.
            Assert.Equal(cleared.Replace("\"4\"", "\"1\""), reset);
        }

        [Fact]
        public void QueuesJobs()
        {
            uint queued, afterReset;
            string directory;
            this.Queue("one");
            // A job can also be queued from raw XML, which makes two jobs; Reset then empties the
            // queue.
            this.converter.AddJobXML("<job kind=\"file\" target=\"b\" source=\"a\"></job>");
            this.converter.GetNumberOfJobs(out queued);
            this.converter.Reset();
            this.converter.GetNumberOfJobs(out afterReset);
            this.converter.SetTemporaryDirectory("/tmp/work");
            this.converter.GetTemporaryDirectory(out directory);
            Assert.Equal(new object[] { 2u, 0u, "/tmp/work" }, new object[] { queued, afterReset, directory });
            // A job without a source attribute is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => this.converter.AddJobXML("<job kind=\"file\" target=\"b\"></job>"));
        }

        [Fact]
        public void RunsTheQueue()
        {
            IHDX4MediaConverterState state = (IHDX4MediaConverterState)this.converter;
            EBEWorkState workState;
            int all, one, pass, number, count, isFile, isDVD, passIndex, passes;
            long written, size;
            string target, source;
            // The profile's pass="3" is why the run ends at pass 3 of 3.
            this.Queue("copy", "<profile pass=\"3\"/>");
            this.converter.EncRun();
            state.GetState(out workState);
            state.GetProgress(out all, out one, out pass, out number, out count, out written, out size, out target, out source, out isFile, out isDVD, out passIndex, out passes);
            Assert.Equal(EBEWorkState.EEBST_STOPPED, workState);
            // After a finished run, every percentage is 100, job 1 of 1 is reported, and written
            // equals size at 100 bytes.
            Assert.Equal(new object[] { 100, 100, 100, 1, 1, 100L, 100L, Path.Combine(this.folder, "copy"), 1, 0, 3, 3 }, new object[] { all, one, pass, number, count, written, size, target, isFile, isDVD, passIndex, passes });
            Assert.Equal(100, new FileInfo(target).Length);
        }

        [Fact]
        public void ConverterEventsReachTheHandlers()
        {
            _IHDX4MediaConverterEventSink_Event events = this.Listen();
            // A 100-byte copy reports progress in steps of 25%, four events per job.
            _IHDX4MediaConverterEventSink_OnProgressEventHandler progress = (all, one, pass, number, count, written, size, target, source, isFile, isDVD, passIndex, passes) => this.heard.Add(all + "%");
            events.OnProgress += progress;
            this.Queue("copy");
            this.converter.EncRun();
            // Once the progress handler is removed, the second run logs only start and stop; after
            // Dispose, the third run logs nothing.
            events.OnProgress -= progress;
            this.converter.EncRun();
            ((IDisposable)events).Dispose();
            this.converter.EncRun();
            Assert.Equal(new[] { "start", "25%", "50%", "75%", "100%", "stop 0", "start", "stop 0" }, this.heard);
        }

        [Fact]
        public void AMissingSourceFiresOnErrorThenOnStop()
        {
            this.Listen();
            this.converter.AddJobXML("<job kind=\"file\" target=\"b\" source=\"/nonexistent\"></job>");
            this.converter.EncRun();
            // OnError and OnStop carry the same result code, and the description names the missing
            // path.
            Assert.Equal(new[] { "start", "error 80070002 Cannot open the source file /nonexistent", "stop 80070002" }, this.heard);
        }

        [Fact]
        public void EncStopAndEncPauseEndTheRunFromAHandler()
        {
            _IHDX4MediaConverterEventSink_Event events = this.Listen();
            // The captured call variable changes what the handler does on each of the three runs.
            string call = "stop";
            events.OnProgress += (all, one, pass, number, count, written, size, target, source, isFile, isDVD, passIndex, passes) =>
            {
                this.heard.Add(number + ":" + pass);
                if (call == "stop")
                {
                    this.converter.EncStop();
                }
                else if (call == "pause")
                {
                    this.converter.EncPause();
                }
            };
            this.Queue("first");
            this.Queue("second");
            // EncStop at the first progress event ends the run after 1:25 with result 0.
            this.converter.EncRun();
            call = "pause";
            // This run shows job 1 again from 25%, so the stopped job stayed queued. EncPause is
            // called at each of its progress events, yet the job finishes and the run ends with
            // job 2 still queued. The third run then converts job 2.
            this.converter.EncRun();
            call = "none";
            this.converter.EncRun();
            Assert.Equal(new[] { "start", "1:25", "stop 0", "start", "1:25", "1:50", "1:75", "1:100", "stop 0", "start", "2:25", "2:50", "2:75", "2:100", "stop 0" }, this.heard);
        }
    }
}
