// Small replacement of Z.Expressions (Eval-Expression.NET, a paid package): only the members that this project
// calls; it hands the evaluation on to DynamicExpresso.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DynamicExpresso;

namespace Z.Expressions
{
    /// <summary>Holds the default context in which <see cref="Eval"/> evaluates.</summary>
    public static class EvalManager
    {
        public static EvalContext DefaultContext { get; } = new EvalContext();
    }

    /// <summary>The types usable by name in the expressions, and the evaluation itself.</summary>
    public class EvalContext
    {
        private readonly Interpreter interpreter = new Interpreter();
        private readonly HashSet<string> registered = new HashSet<string>();

        /// <summary>Makes the public types of the namespace, in that assembly, usable by their name.</summary>
        public void RegisterNamespace(Assembly assembly, string name)
        {
            if (!registered.Add(assembly.FullName + "|" + name)) return;
            foreach (Type type in assembly.GetExportedTypes())
                if (type.Namespace == name && !type.IsNested && !type.IsGenericTypeDefinition)
                    interpreter.Reference(type);
        }

        /// <summary>Evaluates the expression, the parameters being its variables, and converts the result to T.</summary>
        internal T Execute<T>(string code, IDictionary<string, object> parameters)
        {
            Parameter[] variables = parameters
                .Select(p => new Parameter(p.Key, p.Value?.GetType() ?? typeof(object), p.Value))
                .ToArray();
            // DynamicExpresso evaluates only one expression, while Z.Expressions also runs
            // statements, so code with statements fails here.
            object result = interpreter.Eval(code, variables);

            if (result == null) return default(T);
            if (result is T value) return value;
            return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
