/*
 * Holds one member profile row read by MemberService's SQL, with columns mapped onto properties by
 * name.
 */
namespace MixForActivity201888.Models
{
  public class MemberProfile
  {
    public int MemberID { get; set; }
    public string UserName { get; set; }
    public string SecondaryEmail { get; set; }
    public string HomePhone { get; set; }
    public string MobilePhone { get; set; }
    public string Address { get; set; }
  }
}
