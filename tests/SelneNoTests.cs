/*
 * Tests the capture object: source selection, preview level, writing a WAVE file, events, argument
 * checks and how the event provider counts handlers. xUnit builds a fresh capture object and log
 * for each test, so the tests also pin down the defaults, such as the eCMST_NULL state before
 * anything starts. Events are asserted directly after the calls that raise them, which relies on
 * those calls invoking the handlers before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using Xunit;

public class SelneNoTests
{
	private readonly CSelneNoImpl capture = new CSelneNoImpl();
	private readonly List<string> heard = new List<string>();

	[Fact]
	public void ChoosesTheCaptureSource()
	{
		int devices, lines;
		string device, line;
		this.capture.GetNumberOfCaptureDevices(out devices);
		// The count minus one selects the last device and, below, the last line.
		this.capture.SelectCaptureDevice(devices - 1);
		this.capture.GetCaptureDeviceInfo(devices - 1, out device);
		this.capture.GetNumberOfInputLines(out lines);
		this.capture.SelectInputLine(lines - 1);
		this.capture.GetInputLineInfo(lines - 1, out line);
		// Two devices and two lines are expected, and the last line's name is Microphone.
		Assert.Equal(new object[] { 2, "Stand-in device 2", 2, "Microphone" }, new object[] { devices, device, lines, line });
	}

	[Fact]
	public void PreviewsAtARecordLevel()
	{
		eSelneNoState previewing, stopped;
		int level;
		this.capture.StartPreview();
		this.capture.SetRecordLevel(70);
		this.capture.GetRecordLevel(out level);
		this.capture.GetState(out previewing);
		this.capture.StopPreview();
		this.capture.GetState(out stopped);
		Assert.Equal(70, level);
		Assert.Equal(eSelneNoState.eCMST_PREVIEW, previewing);
		Assert.Equal(eSelneNoState.eCMST_STOP, stopped);
	}

	[Fact]
	public void CapturesToAFile()
	{
		// GetTempFileName creates an empty file, which the capture then writes over.
		string file = Path.GetTempFileName();
		eSelneNoState capturing, stopped;
		this.capture.SetOutputFileName(file);
		this.capture.SetOutputFormat(eSelneNoOutputFormat.eCMOF_WAVE);
		this.capture.SetBitrate(1411);
		this.capture.SetSampleRate(22050);
		this.capture.SetChannels(1);
		this.capture.StartCapture();
		this.capture.GetState(out capturing);
		this.capture.StopCapture();
		this.capture.GetState(out stopped);
		byte[] wave = File.ReadAllBytes(file);
		Assert.Equal(eSelneNoState.eCMST_CAPTURE, capturing);
		Assert.Equal(eSelneNoState.eCMST_STOP, stopped);
		Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wave, 0, 4));
		// In the canonical little-endian WAVE header, offset 22 holds the 16-bit channel count and
		// offset 24 the 32-bit sample rate, so they must read 1 and 22050.
		Assert.Equal(1, BitConverter.ToInt16(wave, 22));
		Assert.Equal(22050, BitConverter.ToInt32(wave, 24));
	}

	[Fact]
	public void CaptureEventsReachTheHandlers()
	{
		_ISelneNoEventsSink_Event events = ComEvents.Of<_ISelneNoEventsSink_Event>(this.capture);
		events.OnStart += () => this.heard.Add("start");
		events.OnStop += () => this.heard.Add("stop");
		events.OnError += (hr, description) => this.heard.Add("error");
		this.capture.SetOutputFileName(Path.GetTempFileName());
		this.capture.StartCapture();
		this.capture.StopCapture();
		((IDisposable)events).Dispose();
		Assert.Equal(new[] { "start", "stop" }, this.heard);
	}

	[Fact]
	public void AnIndexOutOfRangeIsRefused()
	{
		string name;
		// With two devices the valid indexes are 0 and 1, so 2 and -1 are both refused.
		Assert.Throws<ArgumentException>(() => this.capture.GetCaptureDeviceInfo(2, out name));
		Assert.Throws<ArgumentException>(() => this.capture.SelectCaptureDevice(-1));
		Assert.Throws<ArgumentException>(() => this.capture.GetInputLineInfo(2, out name));
		Assert.Throws<ArgumentException>(() => this.capture.SelectInputLine(2));
	}

	[Fact]
	public void ACaptureWithNoFileFiresOnError()
	{
		_ISelneNoEventsSink_Event events = ComEvents.Of<_ISelneNoEventsSink_Event>(this.capture);
		events.OnError += (hr, description) => this.heard.Add(hr.ToString("X") + " " + description);
		eSelneNoState state;
		// Starting without a file name both raises OnError and throws, and the state stays
		// eCMST_NULL instead of becoming eCMST_STOP.
		Assert.Throws<ArgumentException>(() => this.capture.StartCapture());
		this.capture.GetState(out state);
		Assert.Equal(new[] { "80070057 No output file name is set" }, this.heard);
		Assert.Equal(eSelneNoState.eCMST_NULL, state);
	}

	[Fact]
	public void TheProviderConnectsOneHelperPerHandler()
	{
		// Removing a handler before it is added does nothing. Each += connects a separate helper
		// and each -= disconnects one of them. The first stop logs once, twice, twice, the second
		// logs one twice, the third logs nothing and the fourth logs once. StopCapture fires
		// OnStop even with no capture running, and after Dispose the last stop logs nothing.
		_ISelneNoEventsSink_Event events = ComEvents.Of<_ISelneNoEventsSink_Event>(this.capture);
		_ISelneNoEventsSink_OnStopEventHandler once = () => this.heard.Add("once"), twice = () => this.heard.Add("twice");
		events.OnStop -= once;
		events.OnStop += once;
		events.OnStop += twice;
		events.OnStop += twice;
		this.capture.StopCapture();
		events.OnStop -= once;
		events.OnStop -= twice;
		this.capture.StopCapture();
		events.OnStop -= twice;
		this.capture.StopCapture();
		events.OnStop += once;
		this.capture.StopCapture();
		((IDisposable)events).Dispose();
		this.capture.StopCapture();
		Assert.Equal(new[] { "once", "twice", "twice", "twice", "once" }, this.heard);
	}
}
