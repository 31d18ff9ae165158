// Small replacement of Z.Expressions (Eval-Expression.NET, a paid package): only the members that this project
// calls; it hands the evaluation on to DynamicExpresso.

using System.Collections.Generic;

namespace Z.Expressions
{
    public static class Eval
    {
        /// <summary>Evaluates the code in the default context: the parameters are its variables; the result is converted to T.</summary>
        public static T Execute<T>(string code, IDictionary<string, object> parameters)
        {
            return EvalManager.DefaultContext.Execute<T>(code, parameters);
        }
    }
}
