/*
 * Holds rating-box options; iOS review use defaults to off.
 */
namespace PaperPlaneTools
{
 public class RateBoxSettings
 {
  public RateBoxSettings() { 
   UseIOSReview = false;
  }

  public bool UseIOSReview { get; set; }
 }
}
