/*
 * Settings page for a Core Audio capture device. It shows the device's format and endpoint volume
 * and drives a level meter from live input. It works on an XML deep copy of the device list, and
 * writes that list and the selected index back only when Check is called with close. Selecting a
 * device hooks its volume notifications and restarts a worker thread, which reads capture buffers
 * and posts per-channel levels to the UI thread. Stop signals the close event, joins the worker
 * and disposes the capture device, and every restart and close goes through it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace VSynth.Forms
{
  public partial class AudioInCoreAudioUserControl : BaseLib.BaseUserControl
  {
    VSynth.Settings.AudioSettings _AudioSettings = null;

    /// <summary>
    /// -1 means no selection; putting it into the combo box selects nothing, so no capture starts.
    /// </summary>
    int _SelectedDeviceIndex = -1;
    List<Devices.WaveSettingsInCoreAudioApi> _WaveDeviceInfos;

    private CoreAudioApi.MMDevice _CurrentDevice = null;

    private SymbolLib.SSymbolMeter _SymbolMeter;

    /// <summary>
    /// The worker thread, its close event and the capture device are created together in Start and
    /// released together in Stop.
    /// </summary>
    private Thread _Thread;
    private AutoResetEvent _CloseEvent;
    Devices.WaveInDeviceCoreAudioApi _DeviceWaveInCoreAudioApi;

    public AudioInCoreAudioUserControl(VSynth.Settings.AudioSettings audioSettings)
    {
      InitializeComponent();
      Text = Properties.Resources.Microphone;
      Icon = System.Drawing.Icon.FromHandle(VSynth.Properties.Resources.microphoneImage.GetHicon());
      HelpPage = "wavein";

      _SymbolMeter = new SymbolLib.SSymbolMeter();
      symbolPanelManager.SymbolManager.AddSymbol(_SymbolMeter).Create(false);
      // The designer attaches this Resize handler before _SymbolMeter exists, so it is called once
      // here to size the meter to the panel.
      symbolPanelManager_Resize(this, EventArgs.Empty);

      _AudioSettings = audioSettings;

      // The list is copied so that changes stay local until Check commits them on close.
      _WaveDeviceInfos = Utilities.DeepCopy.CopyAsXml<List<Devices.WaveSettingsInCoreAudioApi>>(
        _AudioSettings.AudioIn.WaveDeviceInfos);
      _SelectedDeviceIndex = _AudioSettings.AudioIn.SelectedDeviceIndex;
    }

    void symbolPanelManager_Resize(object sender, EventArgs e)
    {
      // The guard is needed because Resize can fire inside InitializeComponent, before the meter
      // is assigned.
      if (_SymbolMeter != null)
      {
        System.Drawing.Rectangle rect = symbolPanelManager.ClientRectangle;
        _SymbolMeter.Rect.Rectangle = rect;
      }
    }

    private void AudioInCoreAudioUserControl_Load(object sender, EventArgs e)
    {
      // With no devices, the combo box is never filled, so no capture thread is ever started.
      if (_WaveDeviceInfos.Count == 0)
      {
        VSynthUtilities.Forms.SetLabelNoDevicesAvailable(this);
        return;
      }
      FillComboBoxDevices();
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
      base.OnHandleDestroyed(e);
      // This frees the icon handle created by GetHicon in the constructor.
      ApiWrapper.Window.DestroyIcon(Icon.Handle);
    }


    private Devices.WaveSettingsInCoreAudioApi GetCurrentDeviceInfo()
    {
      return comboBoxDevices.SelectedItem as Devices.WaveSettingsInCoreAudioApi;
    }

    private void FillComboBoxDevices()
    {
      comboBoxDevices.Items.Clear();
      foreach (Devices.WaveSettingsInCoreAudioApi waveDeviceInfo in _WaveDeviceInfos)
      {
        comboBoxDevices.Items.Add(waveDeviceInfo);
      }

      // Setting SelectedIndex raises SelectedIndexChanged, which starts capture, but only when the
      // index actually changes from -1.
      comboBoxDevices.SelectedIndex = _SelectedDeviceIndex;
    }

    private void comboBoxDevices_SelectedIndexChanged(object sender, EventArgs e)
    {
      Devices.WaveSettingsInCoreAudioApi currentWaveDeviceInfo = GetCurrentDeviceInfo();

      trackBarVolume.Enabled = currentWaveDeviceInfo.SupportVolume;
      labelVolume.Enabled = trackBarVolume.Enabled;
      labelVolumePercent.Enabled = trackBarVolume.Enabled;

      // Detaching from the previous device means only the current device updates the slider.
      if (_CurrentDevice != null)
      {
        _CurrentDevice.AudioEndpointVolume.OnVolumeNotification -= AudioEndpointVolume_OnVolumeNotification;
      }
      _CurrentDevice = currentWaveDeviceInfo.GetDevice();
      _CurrentDevice.AudioEndpointVolume.OnVolumeNotification += AudioEndpointVolume_OnVolumeNotification;
      SetVolume(_CurrentDevice.AudioEndpointVolume.MasterVolumeLevelScalar);

      WaveFormat.Wave.WAVEFORMATEX waveFormatEx = currentWaveDeviceInfo.DefaultWaveFormat;
      textBoxSampleRate.Text = waveFormatEx.nSamplesPerSec.ToString();
      textBoxBitsPerSample.Text = waveFormatEx.wBitsPerSample.ToString();

      Start();
    }

    private void Start()
    {
      // Stopping first keeps at most one worker thread and one open capture device at a time.
      Stop();
      Devices.WaveSettingsInCoreAudioApi waveDeviceInfo = GetCurrentDeviceInfo();
      _DeviceWaveInCoreAudioApi = waveDeviceInfo.CreateDevice(null);
      _CloseEvent = new AutoResetEvent(false);
      _Thread = new Thread(Thread_Worker);
      _Thread.Start(waveDeviceInfo.DefaultWaveFormat);
    }

    private void Stop()
    {
      if (_Thread != null)
      {
        _CloseEvent.Set();
        _Thread.Join();
        _Thread = null;
        _DeviceWaveInCoreAudioApi.Dispose();
      }
    }

    unsafe private void Thread_Worker(object obj)
    {
      WaveFormat.Wave.WAVEFORMATEX waveFormatEx = (WaveFormat.Wave.WAVEFORMATEX)obj;
      try
      {
        // The order matters: WaitAny returns index 0 for the close event and 1 for data ready. If
        // both are signaled it reports the lower index, so closing wins.
        WaitHandle[] waitHandels = { _CloseEvent, _DeviceWaveInCoreAudioApi.GetDoneEvent() };

        _DeviceWaveInCoreAudioApi.Start();
        int result;
        do
        {
          result = WaitHandle.WaitAny(waitHandels);
          switch (result)
          {
            case 1:
              int packetLength = _DeviceWaveInCoreAudioApi.GetNextPacketSize();
              if (packetLength != 0)
              {
                int numFramesAvailable;
                CoreAudioApi.AudioClientBufferFlags bufferFlags;
                IntPtr frames = _DeviceWaveInCoreAudioApi.GetBuffer(out numFramesAvailable, out bufferFlags);
                double left = 0, right = 0;
                // A buffer flagged silent leaves both levels at 0, and they are still averaged and
                // posted.
                if ((bufferFlags & CoreAudioApi.AudioClientBufferFlags.Silent) != CoreAudioApi.AudioClientBufferFlags.Silent)
                {
                  if (waveFormatEx.wBitsPerSample == 16)
                  {
                    short* shortBuffer = (short*)frames.ToPointer();
                    // Samples are interleaved, so the pre-incremented index reads left and then
                    // right for each stereo frame.
                    int bufferIndex = -1;
                    for (int index = 0; index < numFramesAvailable; index++)
                    {
                      // The value is cast to int before Math.Abs because Math.Abs throws on
                      // short.MinValue.
                      left += Math.Abs((int)shortBuffer[++bufferIndex]);
                      if (waveFormatEx.nChannels == 2)
                      {
                        right += Math.Abs((int)shortBuffer[++bufferIndex]);
                      }
                    }
                    // Each bit depth divides its sum by its own fixed constant before averaging.
                    left /= 9362d;
                    right /= 9362d;
                  }
                  else if (waveFormatEx.wBitsPerSample == 24)
                  {
                    int intValue;
                    byte* shortBuffer = (byte*)frames.ToPointer();
                    int bufferIndex = -1;
                    for (int index = 0; index < numFramesAvailable; index++)
                    {
                      intValue = shortBuffer[++bufferIndex];
                      intValue |= (int)shortBuffer[++bufferIndex] << 8;
                      intValue |= (int)shortBuffer[++bufferIndex] << 16;
                      // Shifting left by 8 and then right arithmetically sign-extends the 24-bit
                      // value: bytes FF FF FF become 0x00FFFFFF, then 0xFFFFFF00, then -1.
                      intValue = (intValue << 8) >> 8;
                      left += Math.Abs(intValue);
                      if (waveFormatEx.nChannels == 2)
                      {
                        intValue = shortBuffer[++bufferIndex];
                        intValue |= (int)shortBuffer[++bufferIndex] << 8;
                        intValue |= (int)shortBuffer[++bufferIndex] << 16;
                        intValue = (intValue << 8) >> 8;
                        right += Math.Abs(intValue);
                      }
                    }
                    left /= 2396745d;
                    right /= 2396745d;
                  }
                  else if (waveFormatEx.wBitsPerSample == 32)
                  {
                    int* shortBuffer = (int*)frames.ToPointer();
                    int bufferIndex = -1;
                    for (int index = 0; index < numFramesAvailable; index++)
                    {
                      // The value is widened to long so that Math.Abs does not overflow on
                      // int.MinValue.
                      left += Math.Abs((long)shortBuffer[++bufferIndex]);
                      if (waveFormatEx.nChannels == 2)
                      {
                        right += Math.Abs((long)shortBuffer[++bufferIndex]);
                      }
                    }
                    left /= 613566757d;
                    right /= 613566757d;
                  }
                }
                left /= numFramesAvailable;
                // For mono, right is set to -1, which VolumeInvoke replaces with the left level.
                right = waveFormatEx.nChannels == 1 ? -1 : right / numFramesAvailable;
                // BeginInvoke does not wait for the UI thread. That matters because Stop runs on
                // the UI thread and blocks in Join, so a waiting Invoke here could never complete.
                BeginInvoke(new Events.Action<double, double>(VolumeInvoke), new object[] { left, right });

                // The buffer is released only after both channels have been summed, since the
                // pointer is no longer valid after release.
                _DeviceWaveInCoreAudioApi.ReleaseBuffer(frames, numFramesAvailable);
              }
              break;
          }
        } while (result != 0);
        _DeviceWaveInCoreAudioApi.Stop();
      }
      catch (Exception err)
      {
        // Any error is reported and the thread ends; Stop can still join it.
        VSynth.Program.AddMessage("Error Microphone Settings", err, false);
      }
    }

    private void VolumeInvoke(double left, double right)
    {
      if (right < 0)
      {
        right = left;
      }

      // Both channels are summed and scaled by 50: left 0.4 and right 0.4 give a meter value of
      // 40.
      _SymbolMeter.Value = (left + right) * 50;
      _SymbolMeter.Invalidate();
    }

    private void SetVolume(float v)
    {
      // The scalar is truncated and clamped to 0–100: 0.756 becomes 75.
      int volume = (int)(v * 100);
      if (volume > 100)
      {
        volume = 100;
      }
      else if (volume < 0)
      {
        volume = 0;
      }
      // ValueChanged is detached while the slider is moved, so that setting it from the device
      // does not write the same volume back to the device.
      trackBarVolume.ValueChanged -= trackBarVolume_ValueChanged;
      trackBarVolume.Value = volume;
      trackBarVolume.ValueChanged += trackBarVolume_ValueChanged;
      labelVolumePercent.Text = volume.ToString() + "%";
    }

    private void Invoke_AudioEndpointVolume_OnVolumeNotification(CoreAudioApi.AudioVolumeNotificationData data)
    {
      SetVolume(data.MasterVolume);
    }

    private void AudioEndpointVolume_OnVolumeNotification(CoreAudioApi.AudioVolumeNotificationData data)
    {
      // Invoke needs a window handle, so notifications that arrive before the handle exists or
      // after it is destroyed are dropped.
      if (IsHandleCreated)
      {
        Invoke(new CoreAudioApi.AudioEndpointVolumeNotificationDelegate(Invoke_AudioEndpointVolume_OnVolumeNotification), new object[] { data });
      }
    }

    private void trackBarVolume_ValueChanged(object sender, EventArgs e)
    {
      // The slider range 0–100 maps to the device scalar, so 50 becomes 0.5.
      _CurrentDevice.AudioEndpointVolume.MasterVolumeLevelScalar = trackBarVolume.Value / 100f;
    }

    /// <summary>
    /// On close with a selection, commits the edited device list and the chosen device, and
    /// recreates the wave-in device only if the device id changed. Capture stops in every case.
    /// </summary>
    public override bool Check(bool showMessage, bool close)
    {
      if (close)
      {
        Devices.WaveSettingsInCoreAudioApi currentWaveDeviceInfo = GetCurrentDeviceInfo();
        if (currentWaveDeviceInfo != null)
        {
          Devices.WaveSettingsInCoreAudioApi oldWaveDeviceInfo = _AudioSettings.AudioIn.CurrentWaveDeviceInfo;
          _AudioSettings.AudioIn.WaveDeviceInfos = _WaveDeviceInfos;
          _AudioSettings.AudioIn.SelectedDeviceIndex = comboBoxDevices.SelectedIndex;
          // When there was no previous device, the ids are treated as different, so a wave-in
          // device is always created.
          bool equalDevice = oldWaveDeviceInfo == null ? false : currentWaveDeviceInfo.DeviceId == oldWaveDeviceInfo.DeviceId;

          if (!equalDevice)
          {
            Program.MainForm.CreateWaveInDevice(currentWaveDeviceInfo);
          }
        }
      }
      // Capture stops on every Check call, including when close is false.
      Stop();
      return true;
    }
  }
}
