/*
 * Supports a GMap.NET map view with table rows, marker animations and Krypton menu items. A table
 * row type holds five cells and a speed converter for a subscriber's status. An animation group
 * runs a 500 ms timer, copies its animation list under a lock and hands the copy to the map
 * control's GUI thread through Invoke. Back on the timer thread it removes the animations that
 * report completion. Blink animations toggle a marker's visibility on each tick until their time
 * runs out or they are forced to finish. Context menu items wrap placemark data or a view preset.
 */
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.WindowsForms.ToolTips;
using GPSHandler;
using SelvoRix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using GPSDisplay.MapGUI;


namespace GPSDisplay {
  /// <summary>
  /// Cells are added in the order name, last updated, location, subscriber status, speed, so each
  /// cell's column position follows that order.
  /// </summary>
  public class GPSStatusRow:XPTable.Models.Row {
    XPTable.Models.Cell cellName;
    XPTable.Models.Cell cellLastUpdated;
    XPTable.Models.Cell cellLocation;
    XPTable.Models.Cell cellSubscriberStatus;
    XPTable.Models.Cell cellSpeed;

    public SubscriberGPSStatus LastStatus {
      get;
      private set;
    }


    IDistanceConvert speedConvert;

    public GPSStatusRow(IDistanceConvert speedConvert) {
      this.speedConvert = speedConvert;
      cellName = new XPTable.Models.Cell(""); // empty label
      cellLastUpdated = new XPTable.Models.Cell("");
      cellLocation = new XPTable.Models.Cell("");
      cellSubscriberStatus = new XPTable.Models.Cell("");
      cellSpeed = new XPTable.Models.Cell("");
      Cells.Add(cellName);
      Cells.Add(cellLastUpdated);
      Cells.Add(cellLocation);
      Cells.Add(cellSubscriberStatus);
      Cells.Add(cellSpeed);
    }

    public void UpdateStatus(SubscriberGPSStatusEventArgs status) {
      if (string.IsNullOrEmpty(status.User.name)) {
      }
    }

  } // endclass GPSStatusRow

  /// <summary>
  /// Maintains a collection of UserAnimation that are resolved in a single GUI thread so they don't stomp over competing animation requests.
  /// </summary>
  public class UserAnimationGroup:IDisposable {
    /// <summary>
    /// Shared by the timer thread and by callers of Add and Remove, so every access to it takes a
    /// lock on the list itself.
    /// </summary>
    List<UserAnimation> animations;
    System.Timers.Timer timer;

    public UserAnimationGroup() {
      // given the GUI animations we need
      // intervals under 500ms seem too short and cause threads to stomp over each other
      // due to the thread locking.
      timer = new System.Timers.Timer(500);
      timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
      animations = new List<UserAnimation>();
      timer.Start();
    }


    public IEnumerable<UserAnimation> AnimationCopy {
      get {
        // Returns a new list, so changes a caller makes to the result do not alter the group.
        return new List<UserAnimation>(animations);
      }
    }

    void timer_Elapsed(object sender, ElapsedEventArgs e) {
      List<UserAnimation> finishedAnimations = new List<UserAnimation>();


      UserAnimation[] cpy = null;

      lock(animations) {
        // A snapshot lets the lock be released before Invoke, which blocks until the GUI thread
        // runs the delegate; a GUI-thread caller of Add or Remove therefore cannot wait on the
        // lock while Invoke waits on it.
        cpy = animations.ToArray();
      } // end lock

      if(cpy.Length != 0) {
        // Every animation in the snapshot is updated through the map of the first animation's
        // marker.
        var marker = cpy[0].UserMarker;

        if(!marker.Map.IsDisposed && marker.Map.IsHandleCreated && !marker.Map.Disposing) {
          try {
            marker.Map.Invoke(new MethodInvoker(() => {
              foreach(UserAnimation anim in cpy) {
                // Each tick counts as the timer interval, 500 ms, and not as the real time that
                // has passed.
                anim.Update(TimeSpan.FromMilliseconds(timer.Interval));

                if(anim.AnimationComplete) {
                  finishedAnimations.Add(anim);
                }
              }
            }));

            // Invoke has already returned, so finishedAnimations, which the GUI thread filled, is
            // complete here.
            lock(animations) {
              foreach(UserAnimation finished in finishedAnimations) {
                animations.Remove(finished);
              }
            }
          } catch(Exception ex) {
            // Failures during Invoke, such as a map disposed after the check above, are written to
            // the console and the tick ends.
            Console.WriteLine(ex);
          }
        }
      }
    }

    public void Add(UserAnimation animation) {
      if(animation == null) {
        throw new ArgumentNullException("Animation cannot be null.");
      }

      lock(animations) {
        animations.Add(animation);
      }
    }

    /// <summary>
    /// Removes the animation from the animation group and stops the animation
    /// </summary>
    /// <param name="animation"></param>
    /// <returns></returns>
    public bool Remove(UserAnimation animation) {
      lock(animations) {
        // Leaves the marker visible, even when the animation is not in the group.
        animation.AnimationForceComplete(); // blinker
        return animations.Remove(animation);
      }
    }


    public void Dispose() {
      // Nulling both fields makes a second Dispose call do nothing.
      if(timer != null) {
        timer.Stop();
        timer.Dispose();
        timer = null;
      }
      if(animations != null) {
        animations.Clear();
        animations = null;
      }
    }
  }

  /// <summary>
  /// How a user 'blinks' on the map
  /// </summary>
  public class BlinkIconAnimation:UserAnimation {
    double elapsedSecs;
    bool neverTimeout;

    public BlinkIconAnimation(MapGUI.UserMarker marker, TimeSpan blinkTime)
      : this(marker, blinkTime, false) {
    }

    private BlinkIconAnimation(MapGUI.UserMarker marker, TimeSpan blinkTime, bool neverTimeout) {
      this.neverTimeout = neverTimeout;
      this.UserMarker = marker;
      AnimationComplete = false;
      elapsedSecs = 0;
      this.BlinkTime = blinkTime;
    }

    public static BlinkIconAnimation CreateInfiniteBlink(MapGUI.UserMarker marker) {
      // The neverTimeout flag keeps Update blinking whatever BlinkTime holds.
      return new BlinkIconAnimation(marker, TimeSpan.MinValue, true);
    }

    public MapGUI.UserMarker UserMarker {
      get;
      private set;
    }

    public TimeSpan BlinkTime {
      get;
      private set;
    }

    public bool AnimationComplete {
      get;
      private set;
    }

    public void Update(TimeSpan elapsedTime) {
      elapsedSecs += elapsedTime.TotalSeconds;
      // With BlinkTime 3 s and 0.5 s ticks, ticks one to five reach 0.5 to 2.5 s and toggle the
      // marker; the sixth reaches 3.0 s, which is not below 3, so it completes and stays shown.
      if(elapsedSecs < BlinkTime.TotalSeconds || neverTimeout) {
        // blink
        AnimationComplete = false;
        UserMarker.IsVisible = !UserMarker.IsVisible;
      } else if(elapsedSecs >= BlinkTime.TotalSeconds) {
        AnimationComplete = true;
        UserMarker.IsVisible = true;
      }

      // Only the marker's bounds are repainted, not the whole map.
      UserMarker.Map.Invalidate(UserMarker.InvalidateBounds);
    }


    /// <summary>
    /// Elapsed time is left unchanged; only visibility and the completion flag are set.
    /// </summary>
    public void AnimationForceComplete() {
      UserMarker.IsVisible = true;
      AnimationComplete = true;
    }
  } // end BlinkIconAnimation

   class PlacemarkerViewItem: KryptonContextMenuItem {
    public PlacemarkerData data;

    /// <summary>
    /// The image comes from data.imageEnum; the text is filled in after the base constructor runs.
    /// </summary>
    public PlacemarkerViewItem(PlacemarkerData data):base("", CommonImages.GetMapBubble(data.imageEnum), null){
      this.data = data;
      Text = ToString(); // hack due to bug in krypton
    }


    public override string ToString() {
      // An empty or null name falls back to a fixed label.
      if(!string.IsNullOrEmpty(data.name)) {
        return data.name;
      } else {
        return "Placemarker";
      }
    }
  };

  class GPSViewItem: KryptonContextMenuItem {
    

    public ViewItem Preset {
      get;
      set;
    }

    public GPSViewItem(ViewItem preset) {
      this.Preset = preset;
      // The menu text uses ViewName, while ToString uses the preset's own ToString, so the two may
      // differ.
      Text = Preset.ViewName;
    }

    public override string ToString() {
      return Preset.ToString();
    }
  }

}
