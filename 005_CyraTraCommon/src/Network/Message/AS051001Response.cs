/*
 * Defines a response message and its three nested message classes. The outer message holds a
 * success flag, a text message, a Result code, three more strings and a flag, plus a list of
 * DiskInfo entries and a list of RestoreFolderDto entries, each of which owns its own list of
 * RestoreFileEntity entries. Every class follows the same path: InternalWriteTo emits only fields
 * whose value differs from the default, in ascending field-number order, each behind a one-byte
 * tag. CalculateSize predicts those same bytes, and InternalMergeFrom reads tags until input ends,
 * overwriting scalars and appending list entries. Tags a class does not recognise are kept in its
 * _unknownFields and written back out, so a decode/encode round trip keeps them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace CyraTra.Common.Network.Message {

  #region Messages
  /// <summary>
  /// AS051001CheckBackupPasswordExists: 백업 폴더 비밀번호 파일 확인
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class AS051001Response : pb::IMessage<AS051001Response>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all parse calls made through Parser; the factory lambda hands each parse a fresh
    /// empty instance to merge bytes into, so parsed messages do not share field state through the
    /// parser.
    /// </summary>
    private static readonly pb::MessageParser<AS051001Response> _parser = new pb::MessageParser<AS051001Response>(() => new AS051001Response());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; every method that touches it
    /// either checks for null first or goes through a static UnknownFieldSet helper, so a message
    /// with no unknown tags carries no extra set.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pb::MessageParser<AS051001Response> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public static pbr::MessageDescriptor Descriptor {
      // Returns entry 5 of the message types in App2ServiceReflection's file descriptor, so this
      // class is tied to that position in the list; the DiskInfo and RestoreFolderDto descriptors
      // are reached through this one via NestedTypes, so they depend on the same index.
      get { return global::CyraTra.Common.Network.Message.App2ServiceReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface form returns the same static descriptor, so reflection-based callers such as
      // JsonFormatter in ToString see the same object as code that reads the static property.
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public AS051001Response() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public AS051001Response(AS051001Response other) : this() {
      // Scalars, enums and strings are assigned directly; strings are immutable in C#, so sharing
      // the same string object between the two instances cannot let one change the other.
      isSuccess_ = other.isSuccess_;
      message_ = other.message_;
      // Replaces the empty list made by the field initialiser with a clone of the other list, so
      // adding to or removing from one instance's BackupDisk or Folders does not change the
      // other's.
      backupDisk_ = other.backupDisk_.Clone();
      folders_ = other.folders_.Clone();
      result_ = other.result_;
      targetDisk_ = other.targetDisk_;
      isSystemDrive_ = other.isSystemDrive_;
      backupSourceVolume_ = other.backupSourceVolume_;
      systemSku_ = other.systemSku_;
      // Copying the unknown fields lets a cloned message write back the same unrecognised tags the
      // source would write.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public AS051001Response Clone() {
      // Delegates to the copy constructor, so Clone copies whatever that constructor copies and
      // nothing more.
      return new AS051001Response(this);
    }

    #region 필드
    /// <summary>Field number for the "isSuccess" field.</summary>
    public const int IsSuccessFieldNumber = 1;
    /// <summary>
    /// Default false; a false value is never written to the wire and reads back as false, so
    /// "unset" and "false" cannot be told apart.
    /// </summary>
    private bool isSuccess_;

    /// <summary>Field number for the "message" field.</summary>
    public const int MessageFieldNumber = 2;
    /// <summary>
    /// Starts as an empty string rather than null; together with the null check in the setter this
    /// keeps the Length tests in the write, size, hash and merge methods from ever dereferencing
    /// null.
    /// </summary>
    private string message_ = "";

    /// <summary>Field number for the "backupDisk" field.</summary>
    public const int BackupDiskFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left three bits with wire type 2 (length-delimited): 3 × 8 + 2 =
    /// 26. The same codec sizes, writes and reads each DiskInfo element, so the value must match
    /// the case label used in InternalMergeFrom.
    /// </summary>
    private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS051001Response.Types.DiskInfo> _repeated_backupDisk_codec
        = pb::FieldCodec.ForMessage(26, global::CyraTra.Common.Network.Message.AS051001Response.Types.DiskInfo.Parser);
    /// <summary>
    /// The list is readonly and created once per instance; callers fill it in place through
    /// BackupDisk, since the property has no setter.
    /// </summary>
    private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.DiskInfo> backupDisk_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.DiskInfo>();

    /// <summary>Field number for the "folders" field.</summary>
    public const int FoldersFieldNumber = 4;
    /// <summary>
    /// Tag 34 = 4 × 8 + 2, field 4 as a length-delimited entry; the codec reads and writes each
    /// RestoreFolderDto element with this tag.
    /// </summary>
    private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto> _repeated_folders_codec
        = pb::FieldCodec.ForMessage(34, global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Parser);
    private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto> folders_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto>();

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 5;
    /// <summary>
    /// Success is enum value 0 and the default, so a response carrying Success writes no result
    /// bytes, and a decoded message with no tag 40 in its input reads back as Success.
    /// </summary>
    private global::CyraTra.Common.Network.Message.AS051001Response.Types.Result result_ = global::CyraTra.Common.Network.Message.AS051001Response.Types.Result.Success;

    /// <summary>Field number for the "target_disk" field.</summary>
    public const int TargetDiskFieldNumber = 6;
    /// <summary>
    /// Like message_, these three strings start empty and are kept non-null by their setters; an
    /// empty string is skipped on write and indistinguishable from unset.
    /// </summary>
    private string targetDisk_ = "";

    /// <summary>Field number for the "is_system_drive" field.</summary>
    public const int IsSystemDriveFieldNumber = 7;
    private bool isSystemDrive_;

    /// <summary>Field number for the "backup_source_volume" field.</summary>
    public const int BackupSourceVolumeFieldNumber = 8;
    private string backupSourceVolume_ = "";

    /// <summary>Field number for the "system_sku" field.</summary>
    public const int SystemSkuFieldNumber = 9;
    private string systemSku_ = "";
    #endregion

    #region Properties
    /// <summary>Field number for the "isSuccess" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsSuccess {
      get { return isSuccess_; }
      set {
        isSuccess_ = value;
      }
    }

    /// <summary>Field number for the "message" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string Message {
      get { return message_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so clearing the field means
        // assigning an empty string, which the write path then omits.
        message_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.DiskInfo> BackupDisk {
      // Getter only: the list instance cannot be swapped, but its contents can be changed freely,
      // and those changes show up in the next write or size call.
      get { return backupDisk_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto> Folders {
      get { return folders_; }
    }

    /// <summary>Field number for the "result" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public global::CyraTra.Common.Network.Message.AS051001Response.Types.Result Result {
      get { return result_; }
      set {
        // Any int cast to Result is accepted here, including values with no named member; such
        // values are kept and written back as their number.
        result_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string TargetDisk {
      get { return targetDisk_; }
      set {
        targetDisk_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "is_system_drive" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool IsSystemDrive {
      get { return isSystemDrive_; }
      set {
        isSystemDrive_ = value;
      }
    }

    /// <summary>Field number for the "backup_source_volume" field.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string BackupSourceVolume {
      get { return backupSourceVolume_; }
      set {
        backupSourceVolume_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public string SystemSku {
      get { return systemSku_; }
      set {
        systemSku_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    #endregion

    #region Standard methods
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed overload then returns false, so
      // a message never equals an object of another class.
      return Equals(other as AS051001Response);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public bool Equals(AS051001Response other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared in declaration order and the method returns on the first mismatch;
      // string comparison with != is ordinal value equality, and list equality is delegated to
      // RepeatedField.Equals.
      if (IsSuccess != other.IsSuccess) return false;
      if (Message != other.Message) return false;
      if(!backupDisk_.Equals(other.backupDisk_)) return false;
      if(!folders_.Equals(other.folders_)) return false;
      if (Result != other.Result) return false;
      if (TargetDisk != other.TargetDisk) return false;
      if (IsSystemDrive != other.IsSystemDrive) return false;
      if (BackupSourceVolume != other.BackupSourceVolume) return false;
      if (SystemSku != other.SystemSku) return false;
      // Unknown fields count toward equality; the static object.Equals treats two null sets as
      // equal and a null set against a non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override int GetHashCode() {
      // Starts from 1 and XORs in only fields that differ from their default, so a field
      // explicitly set to its default hashes the same as one never set, matching Equals, which
      // also sees those as equal. Lists are hashed unconditionally.
      int hash = 1;
      if (IsSuccess != false) hash ^= IsSuccess.GetHashCode();
      if (Message.Length != 0) hash ^= Message.GetHashCode();
      hash ^= backupDisk_.GetHashCode();
      hash ^= folders_.GetHashCode();
      if (Result != global::CyraTra.Common.Network.Message.AS051001Response.Types.Result.Success) hash ^= Result.GetHashCode();
      if (TargetDisk.Length != 0) hash ^= TargetDisk.GetHashCode();
      if (IsSystemDrive != false) hash ^= IsSystemDrive.GetHashCode();
      if (BackupSourceVolume.Length != 0) hash ^= BackupSourceVolume.GetHashCode();
      if (SystemSku.Length != 0) hash ^= SystemSku.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public override string ToString() {
      // Produces JSON text for diagnostics; the DebuggerDisplay attribute on the class shows this
      // same string in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to WriteRawMessage, which reaches InternalWriteTo through the IBufferMessage
      // interface; CalculateSize is not called here, so the caller's stream handles buffering.
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 = field 1 × 8 + wire type 0 (varint). Skipping false keeps default fields off the
      // wire entirely.
      if (IsSuccess != false) {
        output.WriteRawTag(8);
        output.WriteBool(IsSuccess);
      }
      if (Message.Length != 0) {
        // Tag 18 = 2 × 8 + 2; the string goes out as a varint byte length followed by its UTF-8
        // bytes.
        output.WriteRawTag(18);
        output.WriteString(Message);
      }
      // The lists sit between fields 2 and 5 to keep ascending field-number order; an empty list
      // writes nothing, and each element is written as its tag, a length prefix, then its own
      // fields.
      backupDisk_.WriteTo(ref output, _repeated_backupDisk_codec);
      folders_.WriteTo(ref output, _repeated_folders_codec);
      if (Result != global::CyraTra.Common.Network.Message.AS051001Response.Types.Result.Success) {
        // Tag 40 = 5 × 8 + 0; the enum is written as its integer value, so the named members 1 to
        // 3 each take one byte.
        output.WriteRawTag(40);
        output.WriteEnum((int) Result);
      }
      // The remaining tags follow the same rule: 50 = 6 × 8 + 2 (string), 56 = 7 × 8 + 0 (bool),
      // 66 = 8 × 8 + 2 and 74 = 9 × 8 + 2 (strings).
      if (TargetDisk.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(TargetDisk);
      }
      if (IsSystemDrive != false) {
        output.WriteRawTag(56);
        output.WriteBool(IsSystemDrive);
      }
      if (BackupSourceVolume.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(BackupSourceVolume);
      }
      if (SystemSku.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(SystemSku);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after all known ones, so they follow field 9 on the wire
        // whatever their own field numbers are.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly, with the same skip conditions per field; any field
      // added to or changed in one method needs the same change in the other, or the length
      // prefixes written for nested messages will not match the bytes that follow.
      int size = 0;
      if (IsSuccess != false) {
        // One tag byte plus one byte for the bool value; every tag in this class fits in one byte
        // because field numbers 1 to 15 encode into a single varint byte.
        size += 1 + 1;
      }
      if (Message.Length != 0) {
        // Example: Message = "abc" gives ComputeStringSize = 1 length byte + 3 UTF-8 bytes = 4, so
        // the field adds 1 + 4 = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Message);
      }
      // Each list adds, per element, its tag byte, the varint length of the element, and the
      // element's own CalculateSize; an empty list adds 0.
      size += backupDisk_.CalculateSize(_repeated_backupDisk_codec);
      size += folders_.CalculateSize(_repeated_folders_codec);
      if (Result != global::CyraTra.Common.Network.Message.AS051001Response.Types.Result.Success) {
        // ComputeEnumSize sizes the integer as a varint, so Result values 1 to 3 add 1 + 1 = 2
        // bytes; Success adds nothing because it is skipped.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      if (TargetDisk.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetDisk);
      }
      if (IsSystemDrive != false) {
        size += 1 + 1;
      }
      if (BackupSourceVolume.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BackupSourceVolume);
      }
      if (SystemSku.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SystemSku);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(AS051001Response other) {
      // A null source is ignored rather than rejected, so merging null leaves this instance
      // unchanged.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite, so a merge can never reset a field: if this IsSuccess
      // is true and other's is false, this stays true.
      if (other.IsSuccess != false) {
        IsSuccess = other.IsSuccess;
      }
      if (other.Message.Length != 0) {
        Message = other.Message;
      }
      // Lists are appended, not replaced: merging a message with 3 disks into one with 2 leaves 5
      // disks here, in that order.
      backupDisk_.Add(other.backupDisk_);
      folders_.Add(other.folders_);
      if (other.Result != global::CyraTra.Common.Network.Message.AS051001Response.Types.Result.Success) {
        Result = other.Result;
      }
      if (other.TargetDisk.Length != 0) {
        TargetDisk = other.TargetDisk;
      }
      if (other.IsSystemDrive != false) {
        IsSystemDrive = other.IsSystemDrive;
      }
      if (other.BackupSourceVolume.Length != 0) {
        BackupSourceVolume = other.BackupSourceVolume;
      }
      if (other.SystemSku.Length != 0) {
        SystemSku = other.SystemSku;
      }
      // Unknown fields from both sides are combined, with this instance's set created on demand if
      // it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the existing instance through ReadRawMessage, which calls InternalMergeFrom;
      // values already set stay unless the input overwrites them, so parsing into a fresh object
      // needs Parser instead.
      input.ReadRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input or the current length limit is exhausted, which ends the
      // loop normally.
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type; type 4 marks the end of a group, so reading
      // stops and leaves that marker for the enclosing reader.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Tags not matched below, including a known field number sent with a different wire
            // type (field 1 as length-delimited arrives as tag 10, not 8), are stored as unknown
            // fields instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar tag appears more than once, each read overwrites the last, so the final
            // occurrence in the input wins.
            IsSuccess = input.ReadBool();
            break;
          }
          case 18: {
            Message = input.ReadString();
            break;
          }
          case 26: {
            // Each occurrence of tag 26 parses one DiskInfo from its length-delimited bytes and
            // appends it, so entries keep their order of arrival.
            backupDisk_.AddEntriesFrom(ref input, _repeated_backupDisk_codec);
            break;
          }
          case 34: {
            folders_.AddEntriesFrom(ref input, _repeated_folders_codec);
            break;
          }
          case 40: {
            // ReadEnum returns a plain int that is cast with no range check; an input value of 7
            // stays as (Result)7 and is written back as 7.
            Result = (global::CyraTra.Common.Network.Message.AS051001Response.Types.Result) input.ReadEnum();
            break;
          }
          case 50: {
            TargetDisk = input.ReadString();
            break;
          }
          case 56: {
            IsSystemDrive = input.ReadBool();
            break;
          }
          case 66: {
            BackupSourceVolume = input.ReadString();
            break;
          }
          case 74: {
            SystemSku = input.ReadString();
            break;
          }
        }
      }
    }
    #endregion

    #region Nested types
    /// <summary>Container for nested types declared in the AS051001Response message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// Success is value 0 and therefore the default for a response whose input carries no tag 40;
      /// the OriginalName attributes supply the names JsonFormatter uses for these values.
      /// </summary>
      public enum Result {
        /// <summary>
        /// 성공
        /// </summary>
        [pbr::OriginalName("success")] Success = 0,
        /// <summary>
        /// 비밀번호 불일치
        /// </summary>
        [pbr::OriginalName("password_incorrect")] PasswordIncorrect = 1,
        /// <summary>
        /// 서비스 DB 오류 (App2Service 서버 DB 오류)
        /// </summary>
        [pbr::OriginalName("service_db_error")] ServiceDbError = 2,
        /// <summary>
        /// 기타 오류
        /// </summary>
        [pbr::OriginalName("error")] Error = 3,
      }

      /// <summary>
      /// One element of BackupDisk: a volume string, an int type, two further strings and two
      /// flags, encoded and decoded with the same default-skipping rules as the outer message.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class DiskInfo : pb::IMessage<DiskInfo>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<DiskInfo> _parser = new pb::MessageParser<DiskInfo>(() => new DiskInfo());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<DiskInfo> Parser { get { return _parser; } }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
          // Resolved through NestedTypes[0] of the outer descriptor, so this class depends on
          // being first among that message's nested types.
          get { return global::CyraTra.Common.Network.Message.AS051001Response.Descriptor.NestedTypes[0]; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DiskInfo() {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DiskInfo(DiskInfo other) : this() {
          // Every field here is a value type or an immutable string, so a field-by-field copy
          // already gives an independent instance.
          diskVolumn_ = other.diskVolumn_;
          diskType_ = other.diskType_;
          sid_ = other.sid_;
          question_ = other.question_;
          isNowUseVolumn_ = other.isNowUseVolumn_;
          hasPassword_ = other.hasPassword_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DiskInfo Clone() {
          return new DiskInfo(this);
        }

        #region 필드
        /// <summary>Field number for the "disk_volumn" field.</summary>
        public const int DiskVolumnFieldNumber = 1;
        private string diskVolumn_ = "";
        
        /// <summary>Field number for the "disk_type" field.</summary>
        public const int DiskTypeFieldNumber = 2;
        /// <summary>
        /// Default 0 is skipped on write; a decoded entry with no tag 16 reads back as 0.
        /// </summary>
        private int diskType_;

        /// <summary>Field number for the "sid" field.</summary>
        public const int SidFieldNumber = 3;
        private string sid_ = "";

        /// <summary>Field number for the "question" field.</summary>
        public const int QuestionFieldNumber = 4;
        private string question_ = "";
        
        /// <summary>Field number for the "is_now_use_volumn" field.</summary>
        public const int IsNowUseVolumnFieldNumber = 5;
        private bool isNowUseVolumn_;
        
        /// <summary>Field number for the "has_password" field.</summary>
        public const int HasPasswordFieldNumber = 6;
        private bool hasPassword_;
        #endregion
        
        #region Properties
        /// <summary>Field number for the "disk_volumn" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string DiskVolumn {
          get { return diskVolumn_; }
          set {
            diskVolumn_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }
        
        /// <summary>Field number for the "disk_type" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int DiskType {
          get { return diskType_; }
          set {
            diskType_ = value;
          }
        }

        /// <summary>Field number for the "sid" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Sid {
          get { return sid_; }
          set {
            sid_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "question" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Question {
          get { return question_; }
          set {
            question_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }
        
        /// <summary>Field number for the "is_now_use_volumn" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsNowUseVolumn {
          get { return isNowUseVolumn_; }
          set {
            isNowUseVolumn_ = value;
          }
        }
        
        /// <summary>Field number for the "has_password" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool HasPassword {
          get { return hasPassword_; }
          set {
            hasPassword_ = value;
          }
        }
        #endregion

        #region Standard methods
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as DiskInfo);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(DiskInfo other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Same short-circuit comparison as the outer message: first differing field returns
          // false, and unknown fields are compared last.
          if (DiskVolumn != other.DiskVolumn) return false;
          if (DiskType != other.DiskType) return false;
          if (Sid != other.Sid) return false;
          if (Question != other.Question) return false;
          if (IsNowUseVolumn != other.IsNowUseVolumn) return false;
          if (HasPassword != other.HasPassword) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          // Fields at their defaults are left out of the XOR, so an entry with every field unset
          // hashes to 1 unless it carries unknown fields.
          if (DiskVolumn.Length != 0) hash ^= DiskVolumn.GetHashCode();
          if (DiskType != 0) hash ^= DiskType.GetHashCode();
          if (Sid.Length != 0) hash ^= Sid.GetHashCode();
          if (Question.Length != 0) hash ^= Question.GetHashCode();
          if (IsNowUseVolumn != false) hash ^= IsNowUseVolumn.GetHashCode();
          if (HasPassword != false) hash ^= HasPassword.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (DiskVolumn.Length != 0) {
            // Tags here are 10 = 1 × 8 + 2, 16 = 2 × 8 + 0, 26 = 3 × 8 + 2, 34 = 4 × 8 + 2, 40 = 5
            // × 8 + 0 and 48 = 6 × 8 + 0.
            output.WriteRawTag(10);
            output.WriteString(DiskVolumn);
          }
          if (DiskType != 0) {
            output.WriteRawTag(16);
            // Int32 is written as a varint; a negative value is sign-extended to 64 bits, so
            // DiskType = -1 takes 10 value bytes instead of 1.
            output.WriteInt32(DiskType);
          }
          if (Sid.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(Sid);
          }
          if (Question.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(Question);
          }
          if (IsNowUseVolumn != false) {
            output.WriteRawTag(40);
            output.WriteBool(IsNowUseVolumn);
          }
          if (HasPassword != false) {
            output.WriteRawTag(48);
            output.WriteBool(HasPassword);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (DiskVolumn.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(DiskVolumn);
          }
          if (DiskType != 0) {
            // Matches WriteInt32's encoding: DiskType = 5 adds 1 + 1 = 2 bytes, while DiskType =
            // -1 adds 1 + 10 = 11 bytes.
            size += 1 + pb::CodedOutputStream.ComputeInt32Size(DiskType);
          }
          if (Sid.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Sid);
          }
          if (Question.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Question);
          }
          if (IsNowUseVolumn != false) {
            // Each true flag costs one tag byte and one value byte; false flags cost nothing.
            size += 1 + 1;
          }
          if (HasPassword != false) {
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(DiskInfo other) {
          if (other == null) {
            return;
          }
          // As in the outer merge, only non-empty strings, non-zero DiskType and true flags copy
          // over, so merging cannot clear any field.
          if (other.DiskVolumn.Length != 0) {
            DiskVolumn = other.DiskVolumn;
          }
          if (other.DiskType != 0) {
            DiskType = other.DiskType;
          }
          if (other.Sid.Length != 0) {
            Sid = other.Sid;
          }
          if (other.Question.Length != 0) {
            Question = other.Question;
          }
          if (other.IsNowUseVolumn != false) {
            IsNowUseVolumn = other.IsNowUseVolumn;
          }
          if (other.HasPassword != false) {
            HasPassword = other.HasPassword;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          // Same loop rules as the outer parser: stop at tag 0, return on an end-group marker, and
          // keep unrecognised tags as unknown fields.
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                DiskVolumn = input.ReadString();
                break;
              }
              case 16: {
                // ReadInt32 reads the varint and keeps its low 32 bits, which restores negative
                // values written with sign extension.
                DiskType = input.ReadInt32();
                break;
              }
              case 26: {
                Sid = input.ReadString();
                break;
              }
              case 34: {
                Question = input.ReadString();
                break;
              }
              case 40: {
                IsNowUseVolumn = input.ReadBool();
                break;
              }
              case 48: {
                HasPassword = input.ReadBool();
                break;
              }
            }
          }
        }
        #endregion
      }

      /// <summary>
      /// One element of Folders: a name, a completion flag, a long type code, a path and its own
      /// list of RestoreFileEntity entries.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class RestoreFolderDto : pb::IMessage<RestoreFolderDto>
          , pb::IBufferMessage
      {
        private static readonly pb::MessageParser<RestoreFolderDto> _parser = new pb::MessageParser<RestoreFolderDto>(() => new RestoreFolderDto());
        private pb::UnknownFieldSet _unknownFields;
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pb::MessageParser<RestoreFolderDto> Parser { get { return _parser; } }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public static pbr::MessageDescriptor Descriptor {
          // Resolved through NestedTypes[1] of the outer descriptor, so this class depends on
          // being the second nested type there.
          get { return global::CyraTra.Common.Network.Message.AS051001Response.Descriptor.NestedTypes[1]; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public RestoreFolderDto() {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public RestoreFolderDto(RestoreFolderDto other) : this() {
          folderName_ = other.folderName_;
          isComplete_ = other.isComplete_;
          folderType_ = other.folderType_;
          folderPath_ = other.folderPath_;
          // The file list is cloned so the copy and the source can add or remove files
          // independently; the other fields are values or immutable strings.
          files_ = other.files_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public RestoreFolderDto Clone() {
          return new RestoreFolderDto(this);
        }

        #region 필드
        /// <summary>Field number for the "folderName" field.</summary>
        public const int FolderNameFieldNumber = 1;
        private string folderName_ = "";

        /// <summary>Field number for the "isComplete" field.</summary>
        public const int IsCompleteFieldNumber = 2;
        private bool isComplete_;

        /// <summary>Field number for the "folderType" field.</summary>
        public const int FolderTypeFieldNumber = 3;
        /// <summary>
        /// A long, written as an Int64 varint under tag 24 and skipped when 0.
        /// </summary>
        private long folderType_;
        
        /// <summary>Field number for the "folderPath" field.</summary>
        public const int FolderPathFieldNumber = 4;
        private string folderPath_ = "";

        /// <summary>Field number for the "files" field.</summary>
        public const int FilesFieldNumber = 5;
        /// <summary>
        /// Tag 42 = 5 × 8 + 2, field 5 as a length-delimited entry; the same codec sizes, writes
        /// and reads each RestoreFileEntity.
        /// </summary>
        private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity> _repeated_files_codec
            = pb::FieldCodec.ForMessage(42, global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity.Parser);
        private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity> files_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity>();
        #endregion

        #region Properties
        /// <summary>Field number for the "folderName" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string FolderName {
          get { return folderName_; }
          set {
            folderName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "isComplete" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsComplete {
          get { return isComplete_; }
          set {
            isComplete_ = value;
          }
        }

        /// <summary>Field number for the "folderType" field.</summary>
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public long FolderType {
          get { return folderType_; }
          set {
            folderType_ = value;
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public string FolderPath {
          get { return folderPath_; }
          set {
            folderPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Types.RestoreFileEntity> Files {
          get { return files_; }
        }
        #endregion

        #region Standard methods
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other) {
          return Equals(other as RestoreFolderDto);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(RestoreFolderDto other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (FolderName != other.FolderName) return false;
          if (IsComplete != other.IsComplete) return false;
          if (FolderType != other.FolderType) return false;
          if (FolderPath != other.FolderPath) return false;
          if(!files_.Equals(other.files_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode() {
          int hash = 1;
          if (FolderName.Length != 0) hash ^= FolderName.GetHashCode();
          if (IsComplete != false) hash ^= IsComplete.GetHashCode();
          if (FolderType != 0L) hash ^= FolderType.GetHashCode();
          if (FolderPath.Length != 0) hash ^= FolderPath.GetHashCode();
          // The file list is always hashed, even when empty, matching Equals, which always
          // compares the lists.
          hash ^= files_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (FolderName.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(FolderName);
          }
          if (IsComplete != false) {
            output.WriteRawTag(16);
            output.WriteBool(IsComplete);
          }
          if (FolderType != 0L) {
            // Tag 24 = 3 × 8 + 0; WriteInt64 writes the value as a varint, so negative codes take
            // 10 bytes.
            output.WriteRawTag(24);
            output.WriteInt64(FolderType);
          }
          if (FolderPath.Length != 0) {
            output.WriteRawTag(34);
            output.WriteString(FolderPath);
          }
          // Files come last because field 5 is the highest number here; each entry goes out as tag
          // 42, a length, then its fields.
          files_.WriteTo(ref output, _repeated_files_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize() {
          int size = 0;
          if (FolderName.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(FolderName);
          }
          if (IsComplete != false) {
            size += 1 + 1;
          }
          if (FolderType != 0L) {
            // Example: FolderType = 300 needs two varint bytes, because 300 is at least 128 and
            // below 16,384, so the field adds 1 + 2 = 3 bytes.
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(FolderType);
          }
          if (FolderPath.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(FolderPath);
          }
          size += files_.CalculateSize(_repeated_files_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(RestoreFolderDto other) {
          if (other == null) {
            return;
          }
          if (other.FolderName.Length != 0) {
            FolderName = other.FolderName;
          }
          if (other.IsComplete != false) {
            IsComplete = other.IsComplete;
          }
          if (other.FolderType != 0L) {
            FolderType = other.FolderType;
          }
          if (other.FolderPath.Length != 0) {
            FolderPath = other.FolderPath;
          }
          // Files are appended: merging a folder with 4 files into one with 1 leaves 5 files here.
          files_.Add(other.files_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          if ((tag & 7) == 4) {
            // Abort on any end group tag.
            return;
          }
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                FolderName = input.ReadString();
                break;
              }
              case 16: {
                IsComplete = input.ReadBool();
                break;
              }
              case 24: {
                FolderType = input.ReadInt64();
                break;
              }
              case 34: {
                FolderPath = input.ReadString();
                break;
              }
              case 42: {
                // Each tag-42 occurrence parses and appends one file entry, so files sent in
                // several separate entries collect into one list.
                files_.AddEntriesFrom(ref input, _repeated_files_codec);
                break;
              }
            }
          }
        }
        #endregion

        #region Nested types
        /// <summary>Container for nested types declared in the RestoreFolderDto message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types {
          /// <summary>
          /// A leaf message of three fields, an id, a path string and a size; it holds no lists, so
          /// copying and merging work field by field.
          /// </summary>
          [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
          public sealed class RestoreFileEntity : pb::IMessage<RestoreFileEntity>
              , pb::IBufferMessage
          {
            private static readonly pb::MessageParser<RestoreFileEntity> _parser = new pb::MessageParser<RestoreFileEntity>(() => new RestoreFileEntity());
            private pb::UnknownFieldSet _unknownFields;
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public static pb::MessageParser<RestoreFileEntity> Parser { get { return _parser; } }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public static pbr::MessageDescriptor Descriptor {
              // Resolved through NestedTypes[0] of the RestoreFolderDto descriptor, so it depends
              // on that class's descriptor and on being its first nested type.
              get { return global::CyraTra.Common.Network.Message.AS051001Response.Types.RestoreFolderDto.Descriptor.NestedTypes[0]; }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            pbr::MessageDescriptor pb::IMessage.Descriptor {
              get { return Descriptor; }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public RestoreFileEntity() {
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public RestoreFileEntity(RestoreFileEntity other) : this() {
              fileId_ = other.fileId_;
              fileRealPath_ = other.fileRealPath_;
              fileSize_ = other.fileSize_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public RestoreFileEntity Clone() {
              return new RestoreFileEntity(this);
            }

            #region 필드
            /// <summary>Field number for the "fileId" field.</summary>
            public const int FileIdFieldNumber = 1;
            /// <summary>
            /// Defaults to 0 and is skipped on write when 0, so an id of 0 cannot be told apart
            /// from a missing id after decoding.
            /// </summary>
            private long fileId_;

            /// <summary>Field number for the "fileRealPath" field.</summary>
            public const int FileRealPathFieldNumber = 2;
            private string fileRealPath_ = "";

            /// <summary>Field number for the "fileSize" field.</summary>
            public const int FileSizeFieldNumber = 3;
            private long fileSize_;
            #endregion
            
            #region Properties
            /// <summary>Field number for the "fileId" field.</summary>
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public long FileId {
              get { return fileId_; }
              set {
                fileId_ = value;
              }
            }

            /// <summary>Field number for the "fileRealPath" field.</summary>
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public string FileRealPath {
              get { return fileRealPath_; }
              set {
                fileRealPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
              }
            }

            /// <summary>Field number for the "fileSize" field.</summary>
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public long FileSize {
              get { return fileSize_; }
              set {
                fileSize_ = value;
              }
            }
            #endregion

            #region Standard methods
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public override bool Equals(object other) {
              return Equals(other as RestoreFileEntity);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool Equals(RestoreFileEntity other) {
              if (ReferenceEquals(other, null)) {
                return false;
              }
              if (ReferenceEquals(other, this)) {
                return true;
              }
              if (FileId != other.FileId) return false;
              if (FileRealPath != other.FileRealPath) return false;
              if (FileSize != other.FileSize) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public override int GetHashCode() {
              int hash = 1;
              if (FileId != 0L) hash ^= FileId.GetHashCode();
              if (FileRealPath.Length != 0) hash ^= FileRealPath.GetHashCode();
              if (FileSize != 0L) hash ^= FileSize.GetHashCode();
              if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public override string ToString() {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void WriteTo(pb::CodedOutputStream output) {
              output.WriteRawMessage(this);
            }
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
              // Tags are 8 = 1 × 8 + 0 for the id, 18 = 2 × 8 + 2 for the path and 24 = 3 × 8 + 0
              // for the size.
              if (FileId != 0L) {
                output.WriteRawTag(8);
                output.WriteInt64(FileId);
              }
              if (FileRealPath.Length != 0) {
                output.WriteRawTag(18);
                output.WriteString(FileRealPath);
              }
              if (FileSize != 0L) {
                output.WriteRawTag(24);
                output.WriteInt64(FileSize);
              }
              if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
              }
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public int CalculateSize() {
              int size = 0;
              if (FileId != 0L) {
                // Example: FileSize = 1,000,000 is at least 16,384 and below 2,097,152, so its
                // varint takes three bytes and the field adds 1 + 3 = 4.
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(FileId);
              }
              if (FileRealPath.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(FileRealPath);
              }
              if (FileSize != 0L) {
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(FileSize);
              }
              if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void MergeFrom(RestoreFileEntity other) {
              if (other == null) {
                return;
              }
              // Only a non-zero id or size and a non-empty path overwrite; zeros and empty strings
              // in the source leave this entry's values as they were.
              if (other.FileId != 0L) {
                FileId = other.FileId;
              }
              if (other.FileRealPath.Length != 0) {
                FileRealPath = other.FileRealPath;
              }
              if (other.FileSize != 0L) {
                FileSize = other.FileSize;
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void MergeFrom(pb::CodedInputStream input) {
              input.ReadRawMessage(this);
            }
            [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
              uint tag;
              while ((tag = input.ReadTag()) != 0) {
              // Same loop as the other parsers: tag 0 ends input, wire type 4 ends the group, and
              // unknown tags are kept.
              if ((tag & 7) == 4) {
                // Abort on any end group tag.
                return;
              }
              switch(tag) {
                default:
                  _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                  break;
                case 8: {
                  // Both Int64 fields are read as varints; a repeated tag overwrites the earlier
                  // value, so the last one in the input wins.
                  FileId = input.ReadInt64();
                  break;
                }
                case 18: {
                  FileRealPath = input.ReadString();
                  break;
                }
                case 24: {
                  FileSize = input.ReadInt64();
                  break;
                }
              }
              }
            }
            #endregion
          }
        }
        #endregion
      }
    }
    #endregion
  }
  #endregion
}

#endregion Designer generated code
