/*
 * Holds validation messages and a pass flag; Errors starts empty, and IsPass stays false until it
 * is set.
 */
using System.Collections.Generic;

namespace RegisterService.Form.Validate
{
    public class ValidateResult
    {
        public ValidateResult()
        {
            Errors = new List<string>();
        }

        public bool IsPass { get; set; }

        public List<string> Errors { get; set; }
    }
}
