/*
 * Plain holder pairing an application name with a category.
 */
namespace WelbeLio
{
    public class LearnSelection
    {
        public string Application { get; set; }
        public string Category { get; set; }
    }
}
