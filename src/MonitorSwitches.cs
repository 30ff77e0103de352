/*
 * Turns monitor renderers on and off from their matching switches, sharing an index across
 * monitors, switches and the static activeMonitors. That array has five entries and survives scene
 * reloads. Start restores the saved states, Update reacts to switch changes, and ActivateMonitor
 * flickers before settling on the active material.
 */
using System;
using UnityEngine;

[Serializable]
public class MonitorSwitches : MonoBehaviour
{
  public Renderer[] monitors;

  public InputMachine[] switches;

  public Material activeMonitorMat;

  public Material unactiveMonitorMat;

  public float flickerTime;

  public int flickers;

  [NonSerialized]
  public static bool[] activeMonitors = new bool[5];

  public MonitorSwitches()
  {
    flickerTime = 0.1f;
    flickers = 3;
  }

  public virtual void Start()
  {
    for (int i = 0; i < monitors.Length; i++)
    {
      if (!activeMonitors[i])
      {
        monitors[i].material = unactiveMonitorMat;
      }
      else
      {
        switches[i].startValueX = 1;
        StartCoroutine_Auto(ActivateMonitor(monitors[i]));
      }
    }
  }

  public virtual void Update()
  {
    for (int i = 0; i < switches.Length; i++)
    {
      // Only an output of exactly 1 counts as on; any other value turns the monitor off.
      if (switches[i].output == 1)
      {
        if (!activeMonitors[i])
        {
          activeMonitors[i] = true;
          StartCoroutine_Auto(ActivateMonitor(monitors[i]));
        }
      }
      else if (activeMonitors[i])
      {
        activeMonitors[i] = false;
        monitors[i].material = unactiveMonitorMat;
      }
    }
  }

  public virtual System.Collections.IEnumerator ActivateMonitor(Renderer monitor)
  {
    int i = 0;
    float t = 0;
    int index = Array.IndexOf(monitors, monitor);
    // Stops early if the monitor is switched off mid-flicker.
    while (i < flickers && activeMonitors[index])
    {
      t += Time.deltaTime;
      // The threshold is rerolled each frame, so with defaults a toggle comes after roughly 0 to
      // 0.2 seconds.
      if (!(t <= (flickerTime + UnityEngine.Random.Range(-0.1f, 0.1f))))
      {
        if (monitor.sharedMaterial == activeMonitorMat)
        {
          monitor.sharedMaterial = unactiveMonitorMat;
        }
        else
        {
          monitor.sharedMaterial = activeMonitorMat;
        }
        i++;
        t = 0;
      }
      yield return null;
    }
    if (activeMonitors[index])
      monitor.sharedMaterial = activeMonitorMat;
  }
}
