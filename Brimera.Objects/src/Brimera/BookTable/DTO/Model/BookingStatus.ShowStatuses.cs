/*
 * Two booking status scales, each numbered from zero: before the show, from creation to arrival or
 * no-show, and after seating, through to finished.
 */
namespace Brimera.BookTable.DTO.Model
{
    public enum PreShowStatus
    {
        Created = 0,
        Required = 1,
        Accepted = 2,
        Declined = 3,
        Confirmed = 4,
        UserCanceled = 5,
        ManagerCanceled = 6,
        Arrived = 7,
        NoShow = 8,
    }
    
    public enum PostShowStatus
    {
        Seated = 0,
        Ordered = 1,        
        Served = 2,        
        Paid = 3,
        Finished = 4, 
    }
}
