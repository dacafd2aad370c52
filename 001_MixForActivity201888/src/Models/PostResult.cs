/*
 * Holds the JSON reply for the registration post, which defaults to failure with an empty Url.
 */
namespace MixForActivity201888.Models
{
  public class PostResult
  {
    public PostResult()
    {
      this.Status = false;
      this.Url = "";
    }

    public bool Status { get; set; }
    public string Url { get; set; }
    public string Message { get; set; }
    public string Data { get; set; }
  }
}
