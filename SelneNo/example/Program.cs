/*
 * Drives an audio capture object from the command line. It lists the capture devices and selects
 * one by index, then lists that device's input lines and selects one, with index 0 as the default
 * for both. A short preview sets the record level and reads it back before a WAVE file is recorded
 * and stopped. The event provider is made before the try so that finally disposes it on every
 * exit, but handlers are attached only after preview, so preview prints no events. Any exception
 * prints its message and exits with 1.
 */
using System;
using System.IO;
using SelneNo;

/// <summary>
/// Captures to a file: lists the devices and input lines, selects the given ones, previews at a
/// record level, then captures and stops, printing each event and state.
/// Usage: &lt;output file&gt; [device index] [line index]
/// </summary>
internal static class Program
{
	private static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: <output file> [device index] [line index]");
			return 2;
		}
		CSelneNoImpl capture = new CSelneNoImpl();
		_ISelneNoEventsSink_Event events = ComEvents.Of<_ISelneNoEventsSink_Event>(capture);
		try
		{
			int devices, lines, level;
			string name;
			eSelneNoState state;
			capture.GetNumberOfCaptureDevices(out devices);
			for (int i = 0; i < devices; i++)
			{
				capture.GetCaptureDeviceInfo(i, out name);
				Console.WriteLine("device {0}: {1}", i, name);
			}
			// A non-numeric index makes int.Parse throw, and an out-of-range index is refused with
			// ArgumentException; both land in the catch.
			capture.SelectCaptureDevice(args.Length > 1 ? int.Parse(args[1]) : 0);
			capture.GetNumberOfInputLines(out lines);
			for (int i = 0; i < lines; i++)
			{
				capture.GetInputLineInfo(i, out name);
				Console.WriteLine("line {0}: {1}", i, name);
			}
			capture.SelectInputLine(args.Length > 2 ? int.Parse(args[2]) : 0);

			capture.StartPreview();
			capture.SetRecordLevel(80);
			capture.GetRecordLevel(out level);
			capture.GetState(out state);
			Console.WriteLine("record level {0}, state {1}", level, state);
			capture.StopPreview();

			events.OnStart += () => Console.WriteLine("OnStart");
			events.OnStop += () => Console.WriteLine("OnStop");
			events.OnError += (hr, description) => Console.WriteLine("OnError 0x{0:X8}: {1}", hr, description);
			string file = Path.GetFullPath(args[0]);
			capture.SetOutputFileName(file);
			capture.SetOutputFormat(eSelneNoOutputFormat.eCMOF_WAVE);
			// 1411 kbit/s matches 16-bit stereo PCM at 44100 Hz: 44100 × 2 channels × 16 bits =
			// 1,411,200 bit/s.
			capture.SetBitrate(1411);
			capture.SetSampleRate(44100);
			capture.SetChannels(2);
			capture.StartCapture();
			capture.GetState(out state);
			Console.WriteLine("state {0}", state);
			capture.StopCapture();
			capture.GetState(out state);
			Console.WriteLine("state {0}", state);
			// FileInfo.Length throws if the file was not written, which also ends in the catch.
			Console.WriteLine("wrote {0} ({1} bytes)", file, new FileInfo(file).Length);
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		finally
		{
			((IDisposable)events).Dispose();
		}
	}
}
