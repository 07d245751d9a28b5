// Stand-in for Caliburn.Micro.Xamarin.Forms (Message.Attach, action messages): parses
// "[Event E] = [Action M(args)]; ..." or the short "M(args)" and calls the view model's method M
// when the element raises E.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Caliburn.Micro.Xamarin.Forms
{
    /// <summary>
    /// Setting Message.Attach on an element detaches the messages kept from its previous value,
    /// parses the new text and attaches each resulting ActionMessage to its event through
    /// reflection. Parser splits on ';' and ',' only outside quotes and brackets. When the event
    /// fires, ActionMessage walks up from the element to the first binding context with a method of
    /// that name and argument count, then resolves and converts each argument.
    /// </summary>
    public static class Message
    {
        public static readonly BindableProperty AttachProperty =
            BindableProperty.CreateAttached("Attach", typeof(string), typeof(Message), null, propertyChanged: OnAttachChanged);

        public static string GetAttach(BindableObject element) => (string)element.GetValue(AttachProperty);

        public static void SetAttach(BindableObject element, string value) => element.SetValue(AttachProperty, value);

        private static readonly BindableProperty MessagesProperty =
            BindableProperty.CreateAttached("Messages", typeof(List<ActionMessage>), typeof(Message), null);

        private static void OnAttachChanged(BindableObject element, object oldValue, object newValue)
        {
            if (element.GetValue(MessagesProperty) is List<ActionMessage> old)
                old.ForEach(m => m.Detach());

            var messages = Parser.Parse(element, (string)newValue);
            messages.ForEach(m => m.Attach());
            element.SetValue(MessagesProperty, messages);
        }
    }

    public static class Parser
    {
        private static readonly Regex LongForm = new Regex(@"^\[\s*Event\s+(\w+)\s*\]\s*=\s*\[\s*Action\s+(.+)\]$");
        private static readonly Regex ActionForm = new Regex(@"^(\w+)\s*(?:\((.*)\))?$");

        /// <summary>
        /// One ActionMessage per ';'-separated part. Without "[Event ...]" the element's Clicked
        /// event is used.
        /// </summary>
        public static List<ActionMessage> Parse(BindableObject element, string text)
        {
            var messages = new List<ActionMessage>();
            foreach (var part in Split(text ?? "", ';'))
            {
                var trimmed = part.Trim();
                if (trimmed.Length == 0)
                    continue;

                // Every message without an event part hooks Clicked here, whereas Caliburn.Micro
                // takes the default event from the element type's convention.
                string eventName = "Clicked";
                string action = trimmed;
                var longForm = LongForm.Match(trimmed);
                if (longForm.Success)
                {
                    eventName = longForm.Groups[1].Value;
                    action = longForm.Groups[2].Value.Trim();
                }

                var actionForm = ActionForm.Match(action);
                if (!actionForm.Success)
                    throw new FormatException("Cannot parse action message '" + trimmed + "'.");

                var parameters = actionForm.Groups[2].Success && actionForm.Groups[2].Value.Trim().Length > 0
                    ? Split(actionForm.Groups[2].Value, ',').Select(p => p.Trim()).ToList()
                    : new List<string>();
                messages.Add(new ActionMessage(element, eventName, actionForm.Groups[1].Value, parameters));
            }
            return messages;
        }

        private static IEnumerable<string> Split(string text, char separator)
        {
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\'') quoted = !quoted;
                else if (!quoted && (c == '(' || c == '[')) depth++;
                else if (!quoted && (c == ')' || c == ']')) depth--;
                else if (!quoted && depth == 0 && c == separator)
                {
                    yield return text.Substring(start, i - start);
                    start = i + 1;
                }
            }
            yield return text.Substring(start);
        }
    }

    /// <summary>
    /// Calls MethodName on the nearest binding context, from the element up through its parents,
    /// that has a method of that name taking as many arguments. Arguments: $source (the element),
    /// $dataContext (its binding context), $eventArgs, 'text' or a plain value converted to the
    /// parameter's type.
    /// </summary>
    public class ActionMessage
    {
        public BindableObject Source { get; }
        public string EventName { get; }
        public string MethodName { get; }
        public IReadOnlyList<string> Parameters { get; }

        private Delegate handler;

        public ActionMessage(BindableObject source, string eventName, string methodName, IReadOnlyList<string> parameters)
        {
            Source = source;
            EventName = eventName;
            MethodName = methodName;
            Parameters = parameters;
        }

        internal void Attach()
        {
            var eventInfo = Source.GetType().GetEvent(EventName)
                ?? throw new InvalidOperationException(Source.GetType() + " has no event " + EventName + ".");
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
                typeof(ActionMessage).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            eventInfo.AddEventHandler(Source, handler);
        }

        internal void Detach()
        {
            Source.GetType().GetEvent(EventName)?.RemoveEventHandler(Source, handler);
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            Invoke(eventArgs);
        }

        /// <summary>Calls the method; returns what it returned (a Task for async methods).</summary>
        public object Invoke(EventArgs eventArgs = null)
        {
            for (var element = Source; element != null; element = (element as Element)?.Parent)
            {
                var target = element.BindingContext;
                if (target == null)
                    continue;

                var method = target.GetType()
                    .GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == MethodName && m.GetParameters().Length == Parameters.Count);
                if (method == null)
                    continue;

                var types = method.GetParameters();
                var args = new object[Parameters.Count];
                for (int i = 0; i < args.Length; i++)
                    args[i] = Convert(Resolve(Parameters[i], eventArgs), types[i].ParameterType);
                // No Can-prefixed guard is checked before the call, unlike Caliburn.Micro's guard
                // convention.
                return method.Invoke(target, args);
            }
            throw new InvalidOperationException("No target found for method " + MethodName + ".");
        }

        private object Resolve(string parameter, EventArgs eventArgs)
        {
            // Only these three special values are known here; Caliburn.Micro also has others, such
            // as $executionContext.
            switch (parameter.ToLowerInvariant())
            {
                case "$source": return Source;
                case "$datacontext": return Source.BindingContext;
                case "$eventargs": return eventArgs;
            }
            if (parameter.Length >= 2 && parameter.StartsWith("'") && parameter.EndsWith("'"))
                return parameter.Substring(1, parameter.Length - 2);
            return parameter;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is string text)
            {
                var underlying = Nullable.GetUnderlyingType(type) ?? type;
                if (underlying.IsEnum)
                    return Enum.Parse(underlying, text, true);
                return TypeDescriptor.GetConverter(underlying).ConvertFromString(null, CultureInfo.InvariantCulture, text);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
