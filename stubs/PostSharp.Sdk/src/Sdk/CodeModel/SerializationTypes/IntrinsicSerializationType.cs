// Stand-in for PostSharp's IntrinsicSerializationType: a constant of a built-in type (string, number...)
// as a custom attribute argument stores it.
using PostSharp.Sdk.CodeModel;

namespace PostSharp.Sdk.CodeModel.SerializationTypes
{
    public static class IntrinsicSerializationType
    {
        public static SerializedValue CreateValue(ModuleDeclaration module, object value)
        {
            return new SerializedValue(module.FindType(value.GetType(), BindingOptions.Default), value);
        }
    }
}
