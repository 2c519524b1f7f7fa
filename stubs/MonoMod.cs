// Stand-in for MonoMod.RuntimeDetour: a real detour, handed on to Harmony. The hook gets an orig delegate that runs the original body.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using HarmonyLib;

namespace MonoMod.RuntimeDetour
{
    public class Hook
    {
        private static readonly Harmony harmony = new Harmony("MonoMod.RuntimeDetour");
        private static readonly Dictionary<MethodBase, Hook> applied = new Dictionary<MethodBase, Hook>();

        [ThreadStatic]
        private static bool runOriginal;

        private readonly MethodBase from;
        private readonly Delegate to;
        private readonly Delegate orig;

        /// <summary>
        /// Constructing a Hook here patches nothing until Apply is called, whereas MonoMod's Hook
        /// applies itself when constructed unless configured for manual apply.
        /// </summary>
        public Hook(MethodBase from, Delegate to)
        {
            this.from = from;
            this.to = to;
            orig = MakeOrig(to.Method.GetParameters()[0].ParameterType);
        }

        public void Apply()
        {
            applied[from] = this;
            bool returnsValue = from is MethodInfo method && method.ReturnType != typeof(void);
            harmony.Patch(from, new HarmonyMethod(typeof(Hook).GetMethod(returnsValue ? nameof(Prefix) : nameof(VoidPrefix), BindingFlags.NonPublic | BindingFlags.Static)));
        }

        private static bool Prefix(object __instance, object[] __args, MethodBase __originalMethod, ref object __result)
        {
            if (runOriginal)
            {
                runOriginal = false;
                return true;
            }
            __result = applied[__originalMethod].Invoke(__instance, __args);
            return false;
        }

        private static bool VoidPrefix(object __instance, object[] __args, MethodBase __originalMethod)
        {
            object result = null;
            return Prefix(__instance, __args, __originalMethod, ref result);
        }

        private object Invoke(object instance, object[] args)
        {
            IEnumerable<object> target = from.IsStatic ? args : new[] { instance }.Concat(args);
            return to.DynamicInvoke(new object[] { orig }.Concat(target).ToArray());
        }

        private object CallOriginal(object[] args)
        {
            runOriginal = true;
            try
            {
                return from.IsStatic ? from.Invoke(null, args) : from.Invoke(args[0], args.Skip(1).ToArray());
            }
            finally
            {
                runOriginal = false;
            }
        }

        private Delegate MakeOrig(Type origType)
        {
            MethodInfo invoke = origType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression call = Expression.Call(Expression.Constant(this), typeof(Hook).GetMethod(nameof(CallOriginal), BindingFlags.NonPublic | BindingFlags.Instance),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(origType, body, parameters).Compile();
        }
    }
}

namespace MonoMod.RuntimeDetour.HookGen
{
    public static class HookEndpointManager
    {
        public static void Add(MethodBase method, Delegate hookDelegate)
        {
            new Hook(method, hookDelegate).Apply();
        }
    }
}
