/*
 * Four tour chapters in declared order; SILENCE, the first, is the enum's zero default.
 */
namespace ZalriFen
{
    public enum TourChapters
    {
        SILENCE,
        INTRO_TOUR,
        ROSTELECOM_TOUR,
        BELOBL_TOUR
    }
}
