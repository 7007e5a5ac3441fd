/*
 * Builds single-field update commands. It composes a type name from a prefix, a field name and an
 * optional suffix, creates that type through reflection and writes one string into one of its
 * properties. The contact and the prefix are fixed per instance, so one preparer serves one
 * contact and one command family.
 */
using Qualeria.Domain.Commands;

namespace FenbeRio.Contact.Commands
{
	public class UpdateCommandPreparer
	{
		private readonly ContactDb _contact;
		private readonly string _commandPrefix;

		public UpdateCommandPreparer(ContactDb contact, string commandPrefix)
		{
			_contact = contact;
			_commandPrefix = commandPrefix;
		}

		public Command CreateCommand(string commandObjectName, string value, string destinationPropertyName = "", string suffixCommandName = "")
		{
			var commandName = "." + _commandPrefix + commandObjectName + suffixCommandName +"Command";
			// The namespace is taken from a known type's full name. E.g. prefix
			// ChangeContactPerson, field ZipCode and suffix 1 give
			// FenbeRio.Contact.Commands.ChangeContactPersonZipCode1Command.
			var commandPath = typeof(ChangeContactPersonFirstNameCommand).FullName.Replace(".ChangeContactPersonFirstNameCommand", "") + commandName;

			var command = System.Activator.CreateInstance(System.Type.GetType(commandPath)) as Command;

			if (command == null)
			{
				throw new System.NullReferenceException("Couldn't create object: " + commandPath);
			}

			// E.g. field FirstName with destination Name writes into the Name property of
			// ChangeContactPersonFirstNameCommand.
			if(!string.IsNullOrWhiteSpace(destinationPropertyName))
            {
				commandObjectName = destinationPropertyName;
            }

			SetPropertyValue(command, commandObjectName, value);

			command.Id = _contact.Id;

			return command;
		}

		private void SetPropertyValue(Qualeria.Domain.Commands.Command command, string propertyName, object value)
		{
			System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(command.GetType(), propertyName).SetValue(command, value);
		}
	}
}
