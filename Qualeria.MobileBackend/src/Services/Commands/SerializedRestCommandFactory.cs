/*
 * Turns a command into JSON shaped as {Type, Data}: the runtime type's short name, plus a
 * dictionary that maps each runtime property name to its value read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Qualeria.Domain.Commands;
using Newtonsoft.Json;

namespace Qualeria.MobileBackend.Services.Commands
{
    public class RestCommand
    {
        public string Type { get; set; }
        public Dictionary<string, object> Data { get; set; }
    }
    public class SerializedRestCommandFactory : ISerializedRestCommandFactory
    {
        public string Create(Command command)
        {
            // Rejects null up front, because CreateRestCommand calls GetType on the command.
            if (command == null)
                throw new Exception("Can not create serialized rest command from null object");

            return JsonConvert.SerializeObject(CreateRestCommand(command));
        }

        private RestCommand CreateRestCommand(object command)
        {
            var retval = new RestCommand();

            var type = command.GetType().GetTypeInfo();
            // Name has no namespace, so a class Shop.Orders.CreateOrder is sent as "CreateOrder".
            retval.Type = type.Name;

            var properties = type.AsType().GetRuntimeProperties();
            retval.Data = new Dictionary<string, object>();
            foreach (var propertyInfo in properties)
            {
                // Dictionary.Add throws on a repeated key, so each property name must appear only
                // once among the runtime properties.
                retval.Data.Add(propertyInfo.Name, propertyInfo.GetValue(command));
            }
            return retval;
        }
    }
}
