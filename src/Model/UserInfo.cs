/*
 * Contact and postal details for one person; OrderInfoModel uses this type for both the customer
 * and the co-borrower.
 */
namespace Fennorio.AdobeSign.Model
{
    public class UserInfo
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string StateRegion { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
    }
}
