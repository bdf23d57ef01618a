using Recyclers.Domain.Services;

namespace Recyclers.Infraestructure.Services {
    public class NullSpinnerService : SpinnerService {
        public void Show()
        {
            // Does nothing, only for null object pattern
        }

        public void Hide()
        {
            // Does nothing, only for null object pattern
        }
    }
}
