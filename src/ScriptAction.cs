/*
 * Represents one script command stamped with the local time at which it was created.
 */
using System;

namespace Tekla.Technology.Akit
{

    internal struct ScriptAction
    {
        public string Command;
        public DateTime Time;

        public static ScriptAction Create(string format, params object[] parameters)
        {
            // Formatting runs only when parameters are given, so Create("a{0}") keeps the braces
            // as literal text instead of throwing a FormatException.
            var command = parameters.Length > 0 ? string.Format(format, parameters) : format;

            return new ScriptAction
            {
                Command = command,
                Time = DateTime.Now,
            };
        }

        public static ScriptAction[] CreateMany(string[] commands)
        {
            if (commands == null)
            {
                throw new ArgumentNullException("commands");
            }

            // One timestamp is taken for the whole batch, so every created action shares the same
            // Time; an empty array yields an empty result.
            var timeStamp = DateTime.Now;
            var result = new ScriptAction[commands.Length];

            for (var i = 0; i < commands.Length; ++i)
            {
                result[i] = new ScriptAction
                {
                    Command = commands[i],
                    Time = timeStamp,
                };
            }

            return result;
        }
    }
}
