// Replacement for MvvmValidation: ValidationHelperExtensions, named by `using static` in LoginViewModel and
// UserProfileViewModel; they call none of its members, so it holds none.
namespace MvvmValidation
{
    public static class ValidationHelperExtensions
    {
    }
}
