/*
 * Defines a fixed set of three result values, PASSED, FAILED and NOT_TESTED, created once by the
 * static constructor and exposed as static instances that JointResults returns.
 */
namespace TestResultsReader
{
	public class JointTestResultEnum
	{
		private static int _index = - 1;

		public static JointTestResultEnum PASSED;
		public static JointTestResultEnum FAILED;
		public static JointTestResultEnum NOT_TESTED;

		private JointTestResultEnum(int i)
		{
			_index = i;
		}

		static JointTestResultEnum()
		{
			PASSED = new JointTestResultEnum(_index = _index + 1);
			FAILED = new JointTestResultEnum(_index = _index + 1);
			NOT_TESTED = new JointTestResultEnum(_index = _index + 1);
		}
	}
}
