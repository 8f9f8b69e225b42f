/*
 * Animates a GridLength, such as a grid row or column size, from the From value to the To value.
 * WPF calls GetCurrentValue on each frame with the running clock, and the method interpolates
 * linearly by the clock's progress. The result keeps the unit type of From.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Workbench.Animations
{
  class GridLengthAnimation : AnimationTimeline
  {
    public static readonly DependencyProperty FromProperty;
    public static readonly DependencyProperty ToProperty;

    static GridLengthAnimation()
    {
      FromProperty = DependencyProperty.Register("From", typeof(GridLength),
          typeof(GridLengthAnimation));
      ToProperty = DependencyProperty.Register("To", typeof(GridLength),
          typeof(GridLengthAnimation));
    }

    public override System.Type TargetPropertyType
    {
      get { return typeof(GridLength); }
    }

    /// <summary>
    /// Freezable needs this factory so that WPF can clone and freeze the animation.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new GridLengthAnimation();
    }

    public GridLength From
    {
      get { return (GridLength)GetValue(FromProperty); }
      set { SetValue(FromProperty, value); }
    }

    public GridLength To
    {
      get { return (GridLength)GetValue(ToProperty); }
      set { SetValue(ToProperty, value); }
    }

    public override object GetCurrentValue(object defaultOriginValue,
        object defaultDestinationValue, AnimationClock animationClock)
    {
      var fromValue = ((GridLength)GetValue(FromProperty)).Value;
      var toValue = ((GridLength)GetValue(ToProperty)).Value;
      // Only From's unit type is used, and To's unit is ignored.
      var gridUnitType = ((GridLength)GetValue(FromProperty)).GridUnitType;
      // A clock with no progress value gives 1, which yields the To value.
      var progress = animationClock.CurrentProgress ?? 1;
      // Both branches give the same linear blend; for example, From 100, To 20 and progress 0.25
      // gives 0.75*80+20 = 80, and 0.25*(20-100)+100 is also 80.
      return fromValue > toValue
         ? new GridLength((1 - progress) * (fromValue - toValue) + toValue, gridUnitType)
         : new GridLength(progress * (toValue - fromValue) + fromValue, gridUnitType);
    }
  }
}
