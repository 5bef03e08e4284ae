/*
 * Names five achievement states; None is the default value, zero.
 */
namespace RenbeTo
{
    public enum AchievementState
    {
        None,
        Pending,
        Descending,
        Waiting,
        Ascending,
    }
}
