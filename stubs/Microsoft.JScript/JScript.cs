// Stand-in for Microsoft.JScript, which Mono does not ship: only the members that MathEval calls,
// handing the evaluation on to the Jint JavaScript interpreter.
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
	public static class Eval
	{
		public static object JScriptEvaluate(object source, object unsafeOption, VsaEngine engine)
		{
			return engine.Evaluate(System.Convert.ToString(source));
		}
	}
}

namespace Microsoft.JScript.Vsa
{
	public sealed class VsaEngine
	{
		private Jint.Engine engine = new Jint.Engine();

		public static VsaEngine CreateEngine()
		{
			return new VsaEngine();
		}

		internal object Evaluate(string source)
		{
			return engine.Evaluate(source).ToObject();
		}

		public void Reset()
		{
			engine = new Jint.Engine();
		}

		public void Close()
		{
			engine = null;
		}
	}
}
