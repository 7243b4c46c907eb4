// Stand-in for Prime31's P31Error (not Prime31's code): an error a plug-in reports; callers only print it.
namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message)
		{
			this.message = message;
		}

		public override string ToString()
		{
			return message;
		}
	}
}
