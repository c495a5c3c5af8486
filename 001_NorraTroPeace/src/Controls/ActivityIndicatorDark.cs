/*
 * Subclasses the Xamarin.Forms activity indicator without changing any of its behavior.
 */
namespace NorraTro.Peace.Controls
{
  public class ActivityIndicatorDark : Xamarin.Forms.ActivityIndicator
  {
    public ActivityIndicatorDark()
    {
    }
  }
}
