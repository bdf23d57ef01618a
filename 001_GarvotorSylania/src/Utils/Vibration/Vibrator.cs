/*
 * Defines five vibration kinds as an enum and an interface with one method per kind, from
 * selection to error.
 */
namespace Garvotor.Sylania.Utils.Vibration
{
    public enum VibrationType
    {
        VIBRATION_SELECTION,
        VIBRATION_IMPACT,
        VIBRATION_SUCCESS,
        VIBRATION_WARNING,
        VIBRATION_ERROR
    }
    
    public interface Vibrator
    {
        void VibrateSelection();
      
        void VibrateImpact();
      
        void VibrateSuccess();
      
        void VibrateWarning();
      
        void VibrateError();
    }
}
