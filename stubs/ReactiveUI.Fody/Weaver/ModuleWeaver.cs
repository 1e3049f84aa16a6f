// A small stand-in for ReactiveUI.Fody, which is not served here.
// For each auto-property marked [ReactiveUI.Fody.Helpers.Reactive], the setter body becomes
//     IReactiveObjectExtensions.RaiseAndSetIfChanged(this, ref <backing field>, value, "Name");
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
        yield return "netstandard";
        yield return "mscorlib";
    }

    public override void Execute()
    {
        var extensions = FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions");
        var raiseAndSet = ModuleDefinition.ImportReference(
            extensions.Methods.Single(m => m.Name == "RaiseAndSetIfChanged"));

        foreach (var type in ModuleDefinition.GetTypes())
        {
            foreach (var property in type.Properties)
            {
                if (property.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName))
                {
                    WeaveSetter(type, property, raiseAndSet);
                }
            }
        }
    }

    void WeaveSetter(TypeDefinition type, PropertyDefinition property, MethodReference raiseAndSet)
    {
        var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
        // A property with its own setter body (no backing field) raises its changes itself.
        if (field == null || property.SetMethod == null || property.SetMethod.IsStatic)
        {
            return;
        }

        // Inside a generic type the field and the call refer to Type<T...>, not to the open definition.
        TypeReference self = type;
        FieldReference fieldRef = field;
        if (type.HasGenericParameters)
        {
            var instance = new GenericInstanceType(type);
            foreach (var parameter in type.GenericParameters)
            {
                instance.GenericArguments.Add(parameter);
            }
            self = instance;
            fieldRef = new FieldReference(field.Name, field.FieldType, instance);
        }

        var call = new GenericInstanceMethod(raiseAndSet);
        call.GenericArguments.Add(self);
        call.GenericArguments.Add(property.PropertyType);

        var body = property.SetMethod.Body;
        body.Instructions.Clear();
        body.Variables.Clear();
        body.ExceptionHandlers.Clear();
        var il = body.GetILProcessor();
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldflda, fieldRef);
        il.Emit(OpCodes.Ldarg_1);
        il.Emit(OpCodes.Ldstr, property.Name);
        il.Emit(OpCodes.Call, call);
        il.Emit(OpCodes.Pop);
        il.Emit(OpCodes.Ret);
    }
}
