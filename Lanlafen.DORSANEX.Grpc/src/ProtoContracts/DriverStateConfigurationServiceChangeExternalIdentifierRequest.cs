/*
 * Holds a protobuf request made of two string identifiers and an optional NullableString
 * sub-message, and converts it to and from the binary wire format. Parsing goes through Parser and
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on each tag. Writing goes
 * through WriteTo into InternalWriteTo, and CalculateSize must predict exactly the bytes that
 * InternalWriteTo emits. Tags this class does not recognise are kept in _unknownFields, written
 * back out after the known fields, and counted in equality and hashing.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanlafen.DORSANEX.Grpc.ProtoContracts {

  // ReSharper disable once IdentifierTypo
  // ReSharper disable once InconsistentNaming
  #pragma warning disable CS8597, CS0612
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class DriverStateConfigurationServiceChangeExternalIdentifierRequest : pb::IMessage<DriverStateConfigurationServiceChangeExternalIdentifierRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory yields a fresh instance with empty strings and no sub-message, so each parse
    /// starts from proto3 defaults.
    /// </summary>
    private static readonly pb::MessageParser<DriverStateConfigurationServiceChangeExternalIdentifierRequest> _parser = new pb::MessageParser<DriverStateConfigurationServiceChangeExternalIdentifierRequest>(() => new DriverStateConfigurationServiceChangeExternalIdentifierRequest());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so the null checks below skip it
    /// for messages without extra data.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DriverStateConfigurationServiceChangeExternalIdentifierRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The position in the descriptor's message list must match this message's place in the
      // schema; a wrong index would make reflection and JSON formatting describe another message.
      get { return global::Lanlafen.DORSANEX.Grpc.ProtoContracts.ServicesReflection.Descriptor.MessageTypes[91]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStateConfigurationServiceChangeExternalIdentifierRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStateConfigurationServiceChangeExternalIdentifierRequest(DriverStateConfigurationServiceChangeExternalIdentifierRequest other) : this() {
      // .NET strings are immutable, so sharing the reference still leaves the copy independent.
      driverIdentifier_ = other.driverIdentifier_;
      driverStateIdentifier_ = other.driverStateIdentifier_;
      // The sub-message is cloned so that later edits to either copy cannot reach the other.
      externalIdentifier_ = other.externalIdentifier_ != null ? other.externalIdentifier_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DriverStateConfigurationServiceChangeExternalIdentifierRequest Clone() {
      return new DriverStateConfigurationServiceChangeExternalIdentifierRequest(this);
    }

    /// <summary>Field number for the "DriverIdentifier" field.</summary>
    public const int DriverIdentifierFieldNumber = 1;
    /// <summary>
    /// Starts empty and cannot become null, because the setter rejects null; an empty value counts
    /// as unset and is left off the wire.
    /// </summary>
    private string driverIdentifier_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverIdentifier {
      get { return driverIdentifier_; }
      set {
        // A null assignment throws ArgumentNullException here instead of storing null.
        driverIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "DriverStateIdentifier" field.</summary>
    public const int DriverStateIdentifierFieldNumber = 2;
    private string driverStateIdentifier_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DriverStateIdentifier {
      get { return driverStateIdentifier_; }
      set {
        driverStateIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ExternalIdentifier" field.</summary>
    public const int ExternalIdentifierFieldNumber = 3;
    /// <summary>
    /// Unlike the strings, presence is tracked: null means the field is absent, which is distinct
    /// from a present but empty sub-message.
    /// </summary>
    private global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString externalIdentifier_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString ExternalIdentifier {
      get { return externalIdentifier_; }
      set {
        // No null check, so assigning null clears the field.
        externalIdentifier_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DriverStateConfigurationServiceChangeExternalIdentifierRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DriverStateConfigurationServiceChangeExternalIdentifierRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The string operators compare by ordinal value, not by reference.
      if (DriverIdentifier != other.DriverIdentifier) return false;
      if (DriverStateIdentifier != other.DriverStateIdentifier) return false;
      // object.Equals treats two nulls as equal and one null as unequal, and otherwise defers to
      // NullableString's own Equals.
      if (!object.Equals(ExternalIdentifier, other.ExternalIdentifier)) return false;
      // Messages with identical known fields but different unknown data are therefore unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Empty strings are skipped, which matches Equals because an empty string is the only unset
      // value.
      if (DriverIdentifier.Length != 0) hash ^= DriverIdentifier.GetHashCode();
      if (DriverStateIdentifier.Length != 0) hash ^= DriverStateIdentifier.GetHashCode();
      if (externalIdentifier_ != null) hash ^= ExternalIdentifier.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes to InternalWriteTo through the buffer-based writer.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (DriverIdentifier.Length != 0) {
        // A tag is the field number shifted left three bits OR the wire type; 1<<3 | 2
        // (length-delimited) = 10, and fields 2 and 3 give 18 and 26.
        output.WriteRawTag(10);
        output.WriteString(DriverIdentifier);
      }
      if (DriverStateIdentifier.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(DriverStateIdentifier);
      }
      // An absent sub-message writes nothing, while a present but empty one still writes its tag
      // and a zero length.
      if (externalIdentifier_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ExternalIdentifier);
      }
      // Unknown fields go after the known ones, so unrecognised data survives a read and write
      // round trip.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (DriverIdentifier.Length != 0) {
        // Each tag takes one byte because field numbers up to 15 encode in one byte;
        // ComputeStringSize adds the length prefix to the UTF-8 byte count, so "abc" costs 1 + 1 +
        // 3 = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DriverIdentifier);
      }
      if (DriverStateIdentifier.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DriverStateIdentifier);
      }
      if (externalIdentifier_ != null) {
        // This must agree with InternalWriteTo, since an enclosing message uses the result as this
        // message's length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ExternalIdentifier);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DriverStateConfigurationServiceChangeExternalIdentifierRequest other) {
      // Merging from null leaves this instance unchanged.
      if (other == null) {
        return;
      }
      // Empty strings in other do not overwrite, so a merge can never reset a string back to
      // empty.
      if (other.DriverIdentifier.Length != 0) {
        DriverIdentifier = other.DriverIdentifier;
      }
      if (other.DriverStateIdentifier.Length != 0) {
        DriverStateIdentifier = other.DriverStateIdentifier;
      }
      if (other.externalIdentifier_ != null) {
        // The sub-message is merged field by field into any existing one, not replaced wholesale.
        if (externalIdentifier_ == null) {
          ExternalIdentifier = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
        }
        ExternalIdentifier.MergeFrom(other.ExternalIdentifier);
      }
      // Unknown fields from other are added to this instance's set, which is created first if it
      // was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Routes to InternalMergeFrom through the buffer-based reader; existing values are merged
      // into, not cleared.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any unexpected tag lands here, including a known field number sent with a different
            // wire type, and is kept for re-serialisation.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If the field appears more than once in the input, the last value wins.
            DriverIdentifier = input.ReadString();
            break;
          }
          case 18: {
            DriverStateIdentifier = input.ReadString();
            break;
          }
          case 26: {
            // Repeated occurrences of field 3 merge into the same sub-message instead of replacing
            // it.
            if (externalIdentifier_ == null) {
              ExternalIdentifier = new global::Lanlafen.DORSANEX.Grpc.ProtoContracts.NullableString();
            }
            input.ReadMessage(ExternalIdentifier);
            break;
          }
        }
      }
    }
  }

}

#endregion
