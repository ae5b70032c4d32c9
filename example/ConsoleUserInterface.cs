/*
 * Builds one console line per event by reflection: the event type's name without "EventArgs", then
 * " Name=value" for each public property, with Describe turning nulls, named objects and lists
 * into short text.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;

using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace Example
{
    /// <summary>
    /// Prints each event it is shown: its name and every value it carries.
    /// </summary>
    public class ConsoleUserInterface : IUserInterface
    {
        public void Show(GameEventArgs e)
        {
            StringBuilder sb = new StringBuilder(e.GetType().Name.Replace("EventArgs", string.Empty));
            foreach (PropertyInfo property in e.GetType().GetProperties())
            {
                // Every event inherits State from GameEventArgs; it is the source of the event,
                // not event data.
                if (property.Name == "State")
                    continue;
                sb.Append(' ').Append(property.Name).Append('=').Append(Describe(property.GetValue(e)));
            }
            Console.WriteLine(sb.ToString());
        }

        private static string Describe(object value)
        {
            if (value == null)
                return "null";
            if (value is NamedClientObject named)
                return named.Name;
            // Strings are enumerable too, so they are excluded here to print whole.
            if (value is IEnumerable list && !(value is string))
            {
                StringBuilder sb = new StringBuilder("[");
                foreach (object item in list)
                    sb.Append(sb.Length > 1 ? ", " : string.Empty).Append(Describe(item));
                return sb.Append(']').ToString();
            }
            return value.ToString();
        }
    }
}
