/*
 * Defines a Protocol Buffers reply message carrying a result code, a list of Directory entries, a
 * list of excluded File entries and optional size, date, volume and flag fields, plus the nested
 * File and Directory messages; each type can copy, compare, hash, size, write and parse itself.
 * Output runs from WriteTo through InternalWriteTo, which emits fields in field-number order, and
 * CalculateSize must count exactly the bytes that path emits. Input runs from
 * MergeFrom(CodedInputStream) through InternalMergeFrom, which dispatches on each wire tag and
 * keeps unrecognised tags in _unknownFields so they are written again later. Most scalar fields of
 * the top message track presence, strings through a null reference and the rest through bits of
 * _hasBits0, so a field set to its default still counts as present and is written. Result, the
 * lists and most fields of the nested messages use implicit presence and are skipped whenever they
 * hold their default.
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
  /// Mutable reply message; optional fields record presence either by a null string reference or by
  /// one bit of _hasBits0, and both lists are created with the instance, so neither list property
  /// ever returns null.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class AS041002Response : pb::IMessage<AS041002Response>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser shared by all callers; its factory delegate supplies the empty instance that
    /// parsed bytes are merged into.
    /// </summary>
    private static readonly pb::MessageParser<AS041002Response> _parser = new pb::MessageParser<AS041002Response>(() => new AS041002Response());
    /// <summary>
    /// Holds fields read from the wire whose tags this type does not recognise; it stays null until
    /// such a field arrives, which is why every use either checks for null or goes through
    /// UnknownFieldSet helpers that take a possibly null set.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the twelve non-string optional fields: 1 BackupFlag, 2 DiskSize, 4
    /// NormalFileSize, 8 BackupFileSize, 16 OtherFileSize, 32 VideoFileSize, 64 MusicFileSize, 128
    /// DocumentFileSize, 256 BusinessFileSize, 512 PictureFileSize, 1024 BackupMaxSize, 2048
    /// DoHaveUnreadHistory. Another such field would need the next free bit, 4096.
    /// </summary>
    private int _hasBits0;

    public static pb::MessageParser<AS041002Response> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in the shared file descriptor's message list, so index
      // 3 stays correct only while the schema behind App2ServiceReflection keeps its message
      // order.
      get { return global::CyraTra.Common.Network.Message.App2ServiceReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public AS041002Response() {
    }

    /// <summary>
    /// Value fields and strings are copied directly, since strings are immutable; _hasBits0 is
    /// copied so presence carries over, and both lists and the unknown fields are cloned so later
    /// edits to the copy do not reach the source.
    /// </summary>
    public AS041002Response(AS041002Response other) : this() {
      _hasBits0 = other._hasBits0;
      result_ = other.result_;
      directories_ = other.directories_.Clone();
      backupDate_ = other.backupDate_;
      backupFlag_ = other.backupFlag_;
      targetVolumn_ = other.targetVolumn_;
      diskSize_ = other.diskSize_;
      normalFileSize_ = other.normalFileSize_;
      backupFileSize_ = other.backupFileSize_;
      otherFileSize_ = other.otherFileSize_;
      videoFileSize_ = other.videoFileSize_;
      musicFileSize_ = other.musicFileSize_;
      documentFileSize_ = other.documentFileSize_;
      businessFileSize_ = other.businessFileSize_;
      pictureFileSize_ = other.pictureFileSize_;
      backupMaxSize_ = other.backupMaxSize_;
      excludeFiles_ = other.excludeFiles_.Clone();
      doHaveUnreadHistory_ = other.doHaveUnreadHistory_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy built by the copy constructor above.
    /// </summary>
    public AS041002Response Clone() {
      return new AS041002Response(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Result uses implicit presence: it starts at Unknown (0), and Unknown is never written, so a
    /// reply with no result tag and one carrying Unknown read back the same.
    /// </summary>
    private global::CyraTra.Common.Network.Message.AS041002Response.Types.Result result_ = global::CyraTra.Common.Network.Message.AS041002Response.Types.Result.Unknown;
    /// <summary>
    /// send result
    /// </summary>
    public Types.Result Result {
      get { return result_; }
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "directories" field.</summary>
    public const int DirectoriesFieldNumber = 2;
    /// <summary>
    /// Codec for field 2: tag 18 is (2 &lt;&lt; 3) | 2, field number 2 with the length-delimited
    /// wire type used for every embedded message.
    /// </summary>
    private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory> _repeated_directories_codec
        = pb::FieldCodec.ForMessage(18, global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Parser);
    /// <summary>
    /// Readonly and created with the instance, so callers add or remove entries on this list rather
    /// than replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory> directories_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory>();
    public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory> Directories {
      get { return directories_; }
    }

    /// <summary>Field number for the "backupDate" field.</summary>
    public const int BackupDateFieldNumber = 3;
    /// <summary>
    /// A null backupDate_ marks the field absent and the getter then returns this empty default, so
    /// BackupDate reads empty both when absent and when set to an empty string; only HasBackupDate
    /// tells them apart.
    /// </summary>
    private static readonly string BackupDateDefaultValue = "";

    private string backupDate_;
    /// <summary>
    /// yyyyMMdd HH:mm:ss
    /// </summary>
    public string BackupDate {
      get { return backupDate_ ?? BackupDateDefaultValue; }
      set {
        // CheckNotNull throws ArgumentNullException on null; ClearBackupDate is the only way back
        // to the absent state.
        backupDate_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "backupDate" field is set</summary>
    public bool HasBackupDate {
      get { return backupDate_ != null; }
    }
    /// <summary>Clears the value of the "backupDate" field</summary>
    public void ClearBackupDate() {
      // Nulling the reference is what marks the field absent, dropping it from writing, sizing,
      // hashing and merging.
      backupDate_ = null;
    }

    /// <summary>Field number for the "backupFlag" field.</summary>
    public const int BackupFlagFieldNumber = 4;
    /// <summary>
    /// Default the BackupFlag getter returns while bit 1 is clear; it is the enum's zero member.
    /// </summary>
    private static readonly global::CyraTra.Common.Network.Message.AS041002Response.Types.BackupFlag BackupFlagDefaultValue = global::CyraTra.Common.Network.Message.AS041002Response.Types.BackupFlag.NotBackup;

    private global::CyraTra.Common.Network.Message.AS041002Response.Types.BackupFlag backupFlag_;
    public Types.BackupFlag BackupFlag {
      get { if ((_hasBits0 & 1) != 0) { return backupFlag_; } else { return BackupFlagDefaultValue; } }
      set {
        // Every assignment sets bit 1, including NotBackup, so an explicitly set default is still
        // written to the wire.
        _hasBits0 |= 1;
        backupFlag_ = value;
      }
    }
    /// <summary>Gets whether the "backupFlag" field is set</summary>
    public bool HasBackupFlag {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "backupFlag" field</summary>
    public void ClearBackupFlag() {
      // Only the presence bit is cleared; backupFlag_ keeps its old value, but the getter no
      // longer returns it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "targetVolumn" field.</summary>
    public const int TargetVolumnFieldNumber = 5;
    private static readonly string TargetVolumnDefaultValue = "";

    /// <summary>
    /// Same null-means-absent scheme as backupDate_: TargetVolumn reads empty when absent, and
    /// HasTargetVolumn tells absence from an explicit empty string.
    /// </summary>
    private string targetVolumn_;
    /// <summary>
    /// 目标存储卷
    /// </summary>
    public string TargetVolumn {
      get { return targetVolumn_ ?? TargetVolumnDefaultValue; }
      set {
        targetVolumn_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "targetVolumn" field is set</summary>
    public bool HasTargetVolumn {
      get { return targetVolumn_ != null; }
    }
    /// <summary>Clears the value of the "targetVolumn" field</summary>
    public void ClearTargetVolumn() {
      targetVolumn_ = null;
    }

    /// <summary>Field number for the "diskSize" field.</summary>
    public const int DiskSizeFieldNumber = 6;
    /// <summary>
    /// Each size field from here to BackupMaxSize follows one pattern with its own bit of
    /// _hasBits0: an absent size reads 0 and is not written, while a size set to 0 is present and
    /// costs two bytes, a tag and a one-byte varint.
    /// </summary>
    private static readonly long DiskSizeDefaultValue = 0L;

    private long diskSize_;
    /// <summary>
    /// 存储设备 总大小
    /// </summary>
    public long DiskSize {
      // Bit 2 of _hasBits0 chooses between the stored value and the default.
      get { if ((_hasBits0 & 2) != 0) { return diskSize_; } else { return DiskSizeDefaultValue; } }
      set {
        _hasBits0 |= 2;
        diskSize_ = value;
      }
    }
    /// <summary>Gets whether the "diskSize" field is set</summary>
    public bool HasDiskSize {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "diskSize" field</summary>
    public void ClearDiskSize() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "normalFileSize" field.</summary>
    public const int NormalFileSizeFieldNumber = 7;
    private static readonly long NormalFileSizeDefaultValue = 0L;

    /// <summary>
    /// Stored as int64, so negative values are accepted; WriteInt64 does not zigzag-encode, so any
    /// negative size is written as a ten-byte varint.
    /// </summary>
    private long normalFileSize_;
    /// <summary>
    /// 普通文件大小
    /// </summary>
    public long NormalFileSize {
      // Bit 4 of _hasBits0 guards this field.
      get { if ((_hasBits0 & 4) != 0) { return normalFileSize_; } else { return NormalFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 4;
        normalFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "normalFileSize" field is set</summary>
    public bool HasNormalFileSize {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "normalFileSize" field</summary>
    public void ClearNormalFileSize() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "backupFileSize" field.</summary>
    public const int BackupFileSizeFieldNumber = 8;
    private static readonly long BackupFileSizeDefaultValue = 0L;

    private long backupFileSize_;
    /// <summary>
    /// 备份文件大小
    /// </summary>
    public long BackupFileSize {
      get { if ((_hasBits0 & 8) != 0) { return backupFileSize_; } else { return BackupFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        backupFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "backupFileSize" field is set</summary>
    public bool HasBackupFileSize {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "backupFileSize" field</summary>
    public void ClearBackupFileSize() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "otherFileSize" field.</summary>
    public const int OtherFileSizeFieldNumber = 9;
    private static readonly long OtherFileSizeDefaultValue = 0L;

    private long otherFileSize_;
    /// <summary>
    /// 其他文件大小
    /// </summary>
    public long OtherFileSize {
      // Bit 16, the fifth presence bit, guards this field.
      get { if ((_hasBits0 & 16) != 0) { return otherFileSize_; } else { return OtherFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 16;
        otherFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "otherFileSize" field is set</summary>
    public bool HasOtherFileSize {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "otherFileSize" field</summary>
    public void ClearOtherFileSize() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "videoFileSize" field.</summary>
    public const int VideoFileSizeFieldNumber = 10;
    private static readonly long VideoFileSizeDefaultValue = 0L;

    private long videoFileSize_;
    /// <summary>
    /// 视频文件大小
    /// </summary>
    public long VideoFileSize {
      get { if ((_hasBits0 & 32) != 0) { return videoFileSize_; } else { return VideoFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 32;
        videoFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "videoFileSize" field is set</summary>
    public bool HasVideoFileSize {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "videoFileSize" field</summary>
    public void ClearVideoFileSize() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "musicFileSize" field.</summary>
    public const int MusicFileSizeFieldNumber = 11;
    private static readonly long MusicFileSizeDefaultValue = 0L;

    private long musicFileSize_;
    /// <summary>
    /// 音频文件大小
    /// </summary>
    public long MusicFileSize {
      // Bit 64, the seventh presence bit, guards this field.
      get { if ((_hasBits0 & 64) != 0) { return musicFileSize_; } else { return MusicFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 64;
        musicFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "musicFileSize" field is set</summary>
    public bool HasMusicFileSize {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "musicFileSize" field</summary>
    public void ClearMusicFileSize() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "documentFileSize" field.</summary>
    public const int DocumentFileSizeFieldNumber = 12;
    private static readonly long DocumentFileSizeDefaultValue = 0L;

    private long documentFileSize_;
    /// <summary>
    /// 文档文件大小
    /// </summary>
    public long DocumentFileSize {
      get { if ((_hasBits0 & 128) != 0) { return documentFileSize_; } else { return DocumentFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 128;
        documentFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "documentFileSize" field is set</summary>
    public bool HasDocumentFileSize {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the "documentFileSize" field</summary>
    public void ClearDocumentFileSize() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "businessFileSize" field.</summary>
    public const int BusinessFileSizeFieldNumber = 13;
    private static readonly long BusinessFileSizeDefaultValue = 0L;

    private long businessFileSize_;
    /// <summary>
    /// 业务文件大小
    /// </summary>
    public long BusinessFileSize {
      get { if ((_hasBits0 & 256) != 0) { return businessFileSize_; } else { return BusinessFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 256;
        businessFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "businessFileSize" field is set</summary>
    public bool HasBusinessFileSize {
      get { return (_hasBits0 & 256) != 0; }
    }
    /// <summary>Clears the value of the "businessFileSize" field</summary>
    public void ClearBusinessFileSize() {
      _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "pictureFileSize" field.</summary>
    public const int PictureFileSizeFieldNumber = 14;
    private static readonly long PictureFileSizeDefaultValue = 0L;

    private long pictureFileSize_;
    /// <summary>
    /// 图片文件大小
    /// </summary>
    public long PictureFileSize {
      get { if ((_hasBits0 & 512) != 0) { return pictureFileSize_; } else { return PictureFileSizeDefaultValue; } }
      set {
        _hasBits0 |= 512;
        pictureFileSize_ = value;
      }
    }
    /// <summary>Gets whether the "pictureFileSize" field is set</summary>
    public bool HasPictureFileSize {
      get { return (_hasBits0 & 512) != 0; }
    }
    /// <summary>Clears the value of the "pictureFileSize" field</summary>
    public void ClearPictureFileSize() {
      _hasBits0 &= ~512;
    }

    /// <summary>Field number for the "backupMaxSize" field.</summary>
    public const int BackupMaxSizeFieldNumber = 15;
    private static readonly long BackupMaxSizeDefaultValue = 0L;

    private long backupMaxSize_;
    /// <summary>
    /// 备份文件最大大小
    /// </summary>
    public long BackupMaxSize {
      // Bit 1024, the eleventh presence bit, guards this field.
      get { if ((_hasBits0 & 1024) != 0) { return backupMaxSize_; } else { return BackupMaxSizeDefaultValue; } }
      set {
        _hasBits0 |= 1024;
        backupMaxSize_ = value;
      }
    }
    /// <summary>Gets whether the "backupMaxSize" field is set</summary>
    public bool HasBackupMaxSize {
      get { return (_hasBits0 & 1024) != 0; }
    }
    /// <summary>Clears the value of the "backupMaxSize" field</summary>
    public void ClearBackupMaxSize() {
      _hasBits0 &= ~1024;
    }

    /// <summary>Field number for the "excludeFiles" field.</summary>
    public const int ExcludeFilesFieldNumber = 16;
    /// <summary>
    /// Codec for field 16: (16 &lt;&lt; 3) | 2 = 130, which needs more than seven bits, so the tag
    /// goes out as the two-byte varint 0x82 0x01 while the parse loop matches it as the single
    /// value 130.
    /// </summary>
    private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> _repeated_excludeFiles_codec
        = pb::FieldCodec.ForMessage(130, global::CyraTra.Common.Network.Message.AS041002Response.Types.File.Parser);
    /// <summary>
    /// Readonly like directories_, so ExcludeFiles is never null.
    /// </summary>
    private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> excludeFiles_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File>();
    public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> ExcludeFiles {
      get { return excludeFiles_; }
    }

    /// <summary>Field number for the "doHaveUnreadHistory" field.</summary>
    public const int DoHaveUnreadHistoryFieldNumber = 17;
    private static readonly bool DoHaveUnreadHistoryDefaultValue = false;

    private bool doHaveUnreadHistory_;
    public bool DoHaveUnreadHistory {
      // Bit 2048 is the last presence bit in use; an absent flag reads false.
      get { if ((_hasBits0 & 2048) != 0) { return doHaveUnreadHistory_; } else { return DoHaveUnreadHistoryDefaultValue; } }
      set {
        _hasBits0 |= 2048;
        doHaveUnreadHistory_ = value;
      }
    }
    /// <summary>Gets whether the "doHaveUnreadHistory" field is set</summary>
    public bool HasDoHaveUnreadHistory {
      get { return (_hasBits0 & 2048) != 0; }
    }
    /// <summary>Clears the value of the "doHaveUnreadHistory" field</summary>
    public void ClearDoHaveUnreadHistory() {
      _hasBits0 &= ~2048;
    }

    /// <summary>
    /// Routes to the typed overload; an argument of any other type becomes null there and compares
    /// unequal.
    /// </summary>
    public override bool Equals(object other) {
      return Equals(other as AS041002Response);
    }

    /// <summary>
    /// Compares field by field through the getters, so an absent optional field compares as its
    /// default value; lists compare by count and element equality in order, and unknown fields are
    /// compared last.
    /// </summary>
    public bool Equals(AS041002Response other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Result != other.Result) return false;
      if(!directories_.Equals(other.directories_)) return false;
      if (BackupDate != other.BackupDate) return false;
      if (BackupFlag != other.BackupFlag) return false;
      if (TargetVolumn != other.TargetVolumn) return false;
      if (DiskSize != other.DiskSize) return false;
      if (NormalFileSize != other.NormalFileSize) return false;
      if (BackupFileSize != other.BackupFileSize) return false;
      if (OtherFileSize != other.OtherFileSize) return false;
      if (VideoFileSize != other.VideoFileSize) return false;
      if (MusicFileSize != other.MusicFileSize) return false;
      if (DocumentFileSize != other.DocumentFileSize) return false;
      if (BusinessFileSize != other.BusinessFileSize) return false;
      if (PictureFileSize != other.PictureFileSize) return false;
      if (BackupMaxSize != other.BackupMaxSize) return false;
      if(!excludeFiles_.Equals(other.excludeFiles_)) return false;
      if (DoHaveUnreadHistory != other.DoHaveUnreadHistory) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in the hash of each present or non-default field, both lists and any
    /// unknown fields; XOR does not depend on order, so reordering these lines leaves the result
    /// unchanged.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (Result != global::CyraTra.Common.Network.Message.AS041002Response.Types.Result.Unknown) hash ^= Result.GetHashCode();
      hash ^= directories_.GetHashCode();
      if (HasBackupDate) hash ^= BackupDate.GetHashCode();
      if (HasBackupFlag) hash ^= BackupFlag.GetHashCode();
      if (HasTargetVolumn) hash ^= TargetVolumn.GetHashCode();
      if (HasDiskSize) hash ^= DiskSize.GetHashCode();
      if (HasNormalFileSize) hash ^= NormalFileSize.GetHashCode();
      if (HasBackupFileSize) hash ^= BackupFileSize.GetHashCode();
      if (HasOtherFileSize) hash ^= OtherFileSize.GetHashCode();
      if (HasVideoFileSize) hash ^= VideoFileSize.GetHashCode();
      if (HasMusicFileSize) hash ^= MusicFileSize.GetHashCode();
      if (HasDocumentFileSize) hash ^= DocumentFileSize.GetHashCode();
      if (HasBusinessFileSize) hash ^= BusinessFileSize.GetHashCode();
      if (HasPictureFileSize) hash ^= PictureFileSize.GetHashCode();
      if (HasBackupMaxSize) hash ^= BackupMaxSize.GetHashCode();
      hash ^= excludeFiles_.GetHashCode();
      if (HasDoHaveUnreadHistory) hash ^= DoHaveUnreadHistory.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// ToDiagnosticString renders JSON for logs and for the DebuggerDisplay attribute on the class;
    /// it is a separate form from the binary bytes WriteTo produces.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Binary output entry; WriteRawMessage hands the stream's buffer to InternalWriteTo below.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Emits each field as its raw tag followed by its value, in ascending field number; every
    /// branch here has a matching term in CalculateSize, and the two must change together or a
    /// length prefix computed from CalculateSize will disagree with the bytes written.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (Result != global::CyraTra.Common.Network.Message.AS041002Response.Types.Result.Unknown) {
        // Tag 8 is field 1 with varint wire type; an Unknown result is left out entirely.
        output.WriteRawTag(8);
        output.WriteEnum((int) Result);
      }
      // Writes one tag-18 record per Directory, each length-prefixed; an empty list writes
      // nothing.
      directories_.WriteTo(ref output, _repeated_directories_codec);
      if (HasBackupDate) {
        // 26 = (3 << 3) | 2, a length-delimited string.
        output.WriteRawTag(26);
        output.WriteString(BackupDate);
      }
      if (HasBackupFlag) {
        // 32 = (4 << 3) | 0, a varint enum, written even for NotBackup once the presence bit is
        // set.
        output.WriteRawTag(32);
        output.WriteEnum((int) BackupFlag);
      }
      if (HasTargetVolumn) {
        output.WriteRawTag(42);
        output.WriteString(TargetVolumn);
      }
      if (HasDiskSize) {
        // Tags 48 through 120 step by 8 for fields 6 to 15, all varint int64.
        output.WriteRawTag(48);
        output.WriteInt64(DiskSize);
      }
      if (HasNormalFileSize) {
        output.WriteRawTag(56);
        output.WriteInt64(NormalFileSize);
      }
      if (HasBackupFileSize) {
        output.WriteRawTag(64);
        output.WriteInt64(BackupFileSize);
      }
      if (HasOtherFileSize) {
        output.WriteRawTag(72);
        output.WriteInt64(OtherFileSize);
      }
      if (HasVideoFileSize) {
        output.WriteRawTag(80);
        output.WriteInt64(VideoFileSize);
      }
      if (HasMusicFileSize) {
        output.WriteRawTag(88);
        output.WriteInt64(MusicFileSize);
      }
      if (HasDocumentFileSize) {
        output.WriteRawTag(96);
        output.WriteInt64(DocumentFileSize);
      }
      if (HasBusinessFileSize) {
        output.WriteRawTag(104);
        output.WriteInt64(BusinessFileSize);
      }
      if (HasPictureFileSize) {
        output.WriteRawTag(112);
        output.WriteInt64(PictureFileSize);
      }
      if (HasBackupMaxSize) {
        output.WriteRawTag(120);
        output.WriteInt64(BackupMaxSize);
      }
      excludeFiles_.WriteTo(ref output, _repeated_excludeFiles_codec);
      if (HasDoHaveUnreadHistory) {
        // Field 17 as varint: (17 << 3) | 0 = 136 needs two varint bytes, 0x88 then 0x01, so the
        // raw tag is passed as 136 and 1.
        output.WriteRawTag(136, 1);
        output.WriteBool(DoHaveUnreadHistory);
      }
      if (_unknownFields != null) {
        // Unknown fields from an earlier parse are written last, so a message passed through this
        // type keeps fields it does not recognise.
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Sums, for each field that InternalWriteTo would emit, its tag bytes plus its encoded value,
    /// giving the exact byte count WriteTo will produce.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (Result != global::CyraTra.Common.Network.Message.AS041002Response.Types.Result.Unknown) {
        // The leading 1 is the one-byte tag; ComputeEnumSize gives the varint length of the value,
        // one byte for Ok (1) or SystemError (2).
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Result);
      }
      size += directories_.CalculateSize(_repeated_directories_codec);
      if (HasBackupDate) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes: a 17-character ASCII
        // string gives 1 + 17 = 18, so the field takes 19 bytes with its tag.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BackupDate);
      }
      if (HasBackupFlag) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) BackupFlag);
      }
      if (HasTargetVolumn) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TargetVolumn);
      }
      if (HasDiskSize) {
        // ComputeInt64Size is the varint length: 300 encodes as 0xAC 0x02, so DiskSize = 300 adds
        // 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(DiskSize);
      }
      if (HasNormalFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NormalFileSize);
      }
      if (HasBackupFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BackupFileSize);
      }
      if (HasOtherFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(OtherFileSize);
      }
      if (HasVideoFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(VideoFileSize);
      }
      if (HasMusicFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(MusicFileSize);
      }
      if (HasDocumentFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(DocumentFileSize);
      }
      if (HasBusinessFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BusinessFileSize);
      }
      if (HasPictureFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PictureFileSize);
      }
      if (HasBackupMaxSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BackupMaxSize);
      }
      // Each entry counts its two-byte tag 130, its length prefix and its own CalculateSize.
      size += excludeFiles_.CalculateSize(_repeated_excludeFiles_codec);
      if (HasDoHaveUnreadHistory) {
        // Two tag bytes for field 17 plus one byte for the bool, which always encodes as a single
        // byte.
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Overlays other onto this instance: a scalar is copied only when present in other, or for
    /// Result when it is not Unknown, so absent fields never overwrite values here; a null argument
    /// is ignored.
    /// </summary>
    public void MergeFrom(AS041002Response other) {
      if (other == null) {
        return;
      }
      if (other.Result != global::CyraTra.Common.Network.Message.AS041002Response.Types.Result.Unknown) {
        Result = other.Result;
      }
      // Appends rather than replaces, so merging the same source twice lists its directories
      // twice.
      directories_.Add(other.directories_);
      if (other.HasBackupDate) {
        BackupDate = other.BackupDate;
      }
      if (other.HasBackupFlag) {
        BackupFlag = other.BackupFlag;
      }
      if (other.HasTargetVolumn) {
        TargetVolumn = other.TargetVolumn;
      }
      if (other.HasDiskSize) {
        DiskSize = other.DiskSize;
      }
      if (other.HasNormalFileSize) {
        NormalFileSize = other.NormalFileSize;
      }
      if (other.HasBackupFileSize) {
        BackupFileSize = other.BackupFileSize;
      }
      if (other.HasOtherFileSize) {
        OtherFileSize = other.OtherFileSize;
      }
      if (other.HasVideoFileSize) {
        VideoFileSize = other.VideoFileSize;
      }
      if (other.HasMusicFileSize) {
        MusicFileSize = other.MusicFileSize;
      }
      if (other.HasDocumentFileSize) {
        DocumentFileSize = other.DocumentFileSize;
      }
      if (other.HasBusinessFileSize) {
        BusinessFileSize = other.BusinessFileSize;
      }
      if (other.HasPictureFileSize) {
        PictureFileSize = other.PictureFileSize;
      }
      if (other.HasBackupMaxSize) {
        BackupMaxSize = other.BackupMaxSize;
      }
      excludeFiles_.Add(other.excludeFiles_);
      if (other.HasDoHaveUnreadHistory) {
        DoHaveUnreadHistory = other.DoHaveUnreadHistory;
      }
      // Adds other's unknown fields to this instance's set; the helper accepts either side being
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// ReadRawMessage drives InternalMergeFrom over the stream; since it merges, parsing into a
    /// non-empty instance keeps existing values and list entries wherever the input is silent.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at end of input; tags are matched exactly, so a known
    /// field number arriving with an unexpected wire type falls to the default branch and is kept
    /// as an unknown field.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 is end-group: when this message is being read as a group inside another, the
        // loop stops here and leaves the rest to the caller.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Stores the unrecognised field so that a later WriteTo emits it again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // ReadEnum returns an int, and the cast keeps it even when it names no Result member,
            // so an unrecognised code survives as a bare number.
            Result = (global::CyraTra.Common.Network.Message.AS041002Response.Types.Result) input.ReadEnum();
            break;
          }
          case 18: {
            // Each tag-18 occurrence adds one parsed Directory, so repeated occurrences accumulate
            // in arrival order.
            directories_.AddEntriesFrom(ref input, _repeated_directories_codec);
            break;
          }
          case 26: {
            // Assigns through the setter so the field becomes present; if the tag appears twice,
            // the later value wins.
            BackupDate = input.ReadString();
            break;
          }
          case 32: {
            // The setter sets bit 1, so even a received NotBackup counts as present.
            BackupFlag = (global::CyraTra.Common.Network.Message.AS041002Response.Types.BackupFlag) input.ReadEnum();
            break;
          }
          case 42: {
            TargetVolumn = input.ReadString();
            break;
          }
          case 48: {
            DiskSize = input.ReadInt64();
            break;
          }
          case 56: {
            NormalFileSize = input.ReadInt64();
            break;
          }
          case 64: {
            BackupFileSize = input.ReadInt64();
            break;
          }
          case 72: {
            OtherFileSize = input.ReadInt64();
            break;
          }
          case 80: {
            VideoFileSize = input.ReadInt64();
            break;
          }
          case 88: {
            MusicFileSize = input.ReadInt64();
            break;
          }
          case 96: {
            DocumentFileSize = input.ReadInt64();
            break;
          }
          case 104: {
            BusinessFileSize = input.ReadInt64();
            break;
          }
          case 112: {
            PictureFileSize = input.ReadInt64();
            break;
          }
          case 120: {
            BackupMaxSize = input.ReadInt64();
            break;
          }
          case 130: {
            // Each tag-130 occurrence appends one File to ExcludeFiles.
            excludeFiles_.AddEntriesFrom(ref input, _repeated_excludeFiles_codec);
            break;
          }
          case 136: {
            // Case 136 matches the two-byte tag as one decoded value.
            DoHaveUnreadHistory = input.ReadBool();
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the AS041002Response message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      /// 返回给用户端指定的相关信息
      /// </summary>
      public enum Result {
        /// <summary>
        /// The zero member and so the implicit default for Result; it is never written.
        /// </summary>
        [pbr::OriginalName("UNKNOWN")] Unknown = 0,
        [pbr::OriginalName("OK")] Ok = 1,
        [pbr::OriginalName("SYSTEM_ERROR")] SystemError = 2,
      }

      public enum BackupFlag {
        /// <summary>
        /// NotBackup, the zero member, is also what BackupFlag returns when absent, so only
        /// HasBackupFlag tells an explicit NotBackup from no value.
        /// </summary>
        [pbr::OriginalName("NOT_BACKUP")] NotBackup = 0,
        [pbr::OriginalName("BACKUP")] Backup = 1,
      }

      /// <summary>
      /// File entry with a name and an original path, both implicit-presence strings: empty means
      /// absent and is not written.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class File : pb::IMessage<File>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Shared parser, also used by the list codecs for ExcludeFiles, CompleteFiles and
        /// IncompleteFiles.
        /// </summary>
        private static readonly pb::MessageParser<File> _parser = new pb::MessageParser<File>(() => new File());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<File> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          // First nested type in the outer message's descriptor; the index is positional like the
          // outer one.
          get { return global::CyraTra.Common.Network.Message.AS041002Response.Descriptor.NestedTypes[0]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public File() {
        }

        /// <summary>
        /// Copying string references yields an independent copy because strings are immutable;
        /// unknown fields are cloned.
        /// </summary>
        public File(File other) : this() {
          name_ = other.name_;
          originalPath_ = other.originalPath_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public File Clone() {
          return new File(this);
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 1;
        /// <summary>
        /// Starts empty rather than null, so Name is never null and has no Has or Clear pair.
        /// </summary>
        private string name_ = "";
        public string Name {
          get { return name_; }
          set {
            name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "originalPath" field.</summary>
        public const int OriginalPathFieldNumber = 2;
        private string originalPath_ = "";
        public string OriginalPath {
          get { return originalPath_; }
          set {
            originalPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        public override bool Equals(object other) {
          return Equals(other as File);
        }

        public bool Equals(File other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Name != other.Name) return false;
          if (OriginalPath != other.OriginalPath) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          // Empty strings are skipped, in line with empty meaning absent.
          if (Name.Length != 0) hash ^= Name.GetHashCode();
          if (OriginalPath.Length != 0) hash ^= OriginalPath.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (Name.Length != 0) {
            // 10 = (1 << 3) | 2; an empty Name writes nothing.
            output.WriteRawTag(10);
            output.WriteString(Name);
          }
          if (OriginalPath.Length != 0) {
            // 18 = (2 << 3) | 2 is File's own field 2, independent of the outer message's tag 18.
            output.WriteRawTag(18);
            output.WriteString(OriginalPath);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        public int CalculateSize() {
          int size = 0;
          if (Name.Length != 0) {
            // One tag byte plus length prefix and UTF-8 bytes, so a 5-character ASCII name adds 1
            // + 1 + 5 = 7 bytes.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
          }
          if (OriginalPath.Length != 0) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(OriginalPath);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(File other) {
          if (other == null) {
            return;
          }
          // An empty Name in other cannot clear a non-empty Name here, since empty counts as
          // absent.
          if (other.Name.Length != 0) {
            Name = other.Name;
          }
          if (other.OriginalPath.Length != 0) {
            OriginalPath = other.OriginalPath;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            // Same end-group stop as the outer parser.
            if ((tag & 7) == 4) {
              return;
            }
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                Name = input.ReadString();
                break;
              }
              case 18: {
                OriginalPath = input.ReadString();
                break;
              }
            }
          }
        }

      }

      /// <summary>
      /// 备份目录信息 
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
      public sealed class Directory : pb::IMessage<Directory>
          , pb::IBufferMessage
      {
        /// <summary>
        /// Parser used by the Directories list codec.
        /// </summary>
        private static readonly pb::MessageParser<Directory> _parser = new pb::MessageParser<Directory>(() => new Directory());
        private pb::UnknownFieldSet _unknownFields;

        public static pb::MessageParser<Directory> Parser { get { return _parser; } }

        public static pbr::MessageDescriptor Descriptor {
          get { return global::CyraTra.Common.Network.Message.AS041002Response.Descriptor.NestedTypes[1]; }
        }

        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        public Directory() {
        }

        /// <summary>
        /// Both file lists are cloned; OriginalPath presence carries over because the null or
        /// non-null reference itself is copied.
        /// </summary>
        public Directory(Directory other) : this() {
          id_ = other.id_;
          backupType_ = other.backupType_;
          directoryType_ = other.directoryType_;
          originalPath_ = other.originalPath_;
          size_ = other.size_;
          completeFiles_ = other.completeFiles_.Clone();
          incompleteFiles_ = other.incompleteFiles_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        public Directory Clone() {
          return new Directory(this);
        }

        /// <summary>Field number for the "id" field.</summary>
        public const int IdFieldNumber = 1;
        /// <summary>
        /// Id, BackupType, DirectoryType and Size use implicit presence: 0, Not and Other are not
        /// written, so a Directory with Id 0 reads back the same as one without an Id.
        /// </summary>
        private long id_;
        public long Id {
          get { return id_; }
          set {
            id_ = value;
          }
        }

        /// <summary>Field number for the "backupType" field.</summary>
        public const int BackupTypeFieldNumber = 2;
        /// <summary>
        /// Starts at Not, the zero member.
        /// </summary>
        private global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType backupType_ = global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType.Not;
        public Types.BackupType BackupType {
          get { return backupType_; }
          set {
            backupType_ = value;
          }
        }

        /// <summary>Field number for the "directoryType" field.</summary>
        public const int DirectoryTypeFieldNumber = 3;
        /// <summary>
        /// Starts at Other, the zero member; the named kinds use 10 to 14 and 20, so Other is the
        /// only value left off the wire.
        /// </summary>
        private global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType directoryType_ = global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType.Other;
        public Types.DirectoryType DirectoryType {
          get { return directoryType_; }
          set {
            directoryType_ = value;
          }
        }

        /// <summary>Field number for the "originalPath" field.</summary>
        public const int OriginalPathFieldNumber = 4;
        private static readonly string OriginalPathDefaultValue = "";

        /// <summary>
        /// Unlike the other Directory fields, OriginalPath tracks presence through null, so an
        /// explicit empty path is written while an absent one is not.
        /// </summary>
        private string originalPath_;
        public string OriginalPath {
          get { return originalPath_ ?? OriginalPathDefaultValue; }
          set {
            originalPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }
        /// <summary>Gets whether the "originalPath" field is set</summary>
        public bool HasOriginalPath {
          get { return originalPath_ != null; }
        }
        /// <summary>Clears the value of the "originalPath" field</summary>
        public void ClearOriginalPath() {
          originalPath_ = null;
        }

        /// <summary>Field number for the "size" field.</summary>
        public const int SizeFieldNumber = 5;
        private long size_;
        public long Size {
          get { return size_; }
          set {
            size_ = value;
          }
        }

        /// <summary>Field number for the "completeFiles" field.</summary>
        public const int CompleteFilesFieldNumber = 6;
        /// <summary>
        /// 50 = (6 &lt;&lt; 3) | 2.
        /// </summary>
        private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> _repeated_completeFiles_codec
            = pb::FieldCodec.ForMessage(50, global::CyraTra.Common.Network.Message.AS041002Response.Types.File.Parser);
        private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> completeFiles_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File>();
        public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> CompleteFiles {
          get { return completeFiles_; }
        }

        /// <summary>Field number for the "incompleteFiles" field.</summary>
        public const int IncompleteFilesFieldNumber = 7;
        /// <summary>
        /// 58 = (7 &lt;&lt; 3) | 2; complete and incomplete files share the File type and are told
        /// apart only by field number.
        /// </summary>
        private static readonly pb::FieldCodec<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> _repeated_incompleteFiles_codec
            = pb::FieldCodec.ForMessage(58, global::CyraTra.Common.Network.Message.AS041002Response.Types.File.Parser);
        private readonly pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> incompleteFiles_ = new pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File>();
        public pbc::RepeatedField<global::CyraTra.Common.Network.Message.AS041002Response.Types.File> IncompleteFiles {
          get { return incompleteFiles_; }
        }

        public override bool Equals(object other) {
          return Equals(other as Directory);
        }

        /// <summary>
        /// Compares through the getters, so an absent OriginalPath equals an explicit empty one
        /// here.
        /// </summary>
        public bool Equals(Directory other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Id != other.Id) return false;
          if (BackupType != other.BackupType) return false;
          if (DirectoryType != other.DirectoryType) return false;
          if (OriginalPath != other.OriginalPath) return false;
          if (Size != other.Size) return false;
          if(!completeFiles_.Equals(other.completeFiles_)) return false;
          if(!incompleteFiles_.Equals(other.incompleteFiles_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode() {
          int hash = 1;
          // Default-valued fields are skipped, matching which fields InternalWriteTo emits.
          if (Id != 0L) hash ^= Id.GetHashCode();
          if (BackupType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType.Not) hash ^= BackupType.GetHashCode();
          if (DirectoryType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType.Other) hash ^= DirectoryType.GetHashCode();
          if (HasOriginalPath) hash ^= OriginalPath.GetHashCode();
          if (Size != 0L) hash ^= Size.GetHashCode();
          hash ^= completeFiles_.GetHashCode();
          hash ^= incompleteFiles_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          if (Id != 0L) {
            // 8 = field 1 as varint; Id 0 is left out.
            output.WriteRawTag(8);
            output.WriteInt64(Id);
          }
          if (BackupType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType.Not) {
            // 16 = (2 << 3) | 0.
            output.WriteRawTag(16);
            output.WriteEnum((int) BackupType);
          }
          if (DirectoryType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType.Other) {
            // 24 = (3 << 3) | 0; Desktop (10) fits one varint byte since it is below 128.
            output.WriteRawTag(24);
            output.WriteEnum((int) DirectoryType);
          }
          if (HasOriginalPath) {
            // 34 = (4 << 3) | 2, written for an explicit empty path as well.
            output.WriteRawTag(34);
            output.WriteString(OriginalPath);
          }
          if (Size != 0L) {
            // 40 = (5 << 3) | 0.
            output.WriteRawTag(40);
            output.WriteInt64(Size);
          }
          // All complete files are written before any incomplete file; a reader separates them by
          // tag, not by position.
          completeFiles_.WriteTo(ref output, _repeated_completeFiles_codec);
          incompleteFiles_.WriteTo(ref output, _repeated_incompleteFiles_codec);
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        /// <summary>
        /// Mirrors InternalWriteTo term for term: Id 5 and BackupType Must with nothing else give
        /// (1 + 1) + (1 + 1) = 4 bytes.
        /// </summary>
        public int CalculateSize() {
          int size = 0;
          if (Id != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(Id);
          }
          if (BackupType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType.Not) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) BackupType);
          }
          if (DirectoryType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType.Other) {
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DirectoryType);
          }
          if (HasOriginalPath) {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(OriginalPath);
          }
          if (Size != 0L) {
            size += 1 + pb::CodedOutputStream.ComputeInt64Size(Size);
          }
          size += completeFiles_.CalculateSize(_repeated_completeFiles_codec);
          size += incompleteFiles_.CalculateSize(_repeated_incompleteFiles_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        public void MergeFrom(Directory other) {
          if (other == null) {
            return;
          }
          // As in File, default values in other count as absent and never overwrite values here.
          if (other.Id != 0L) {
            Id = other.Id;
          }
          if (other.BackupType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType.Not) {
            BackupType = other.BackupType;
          }
          if (other.DirectoryType != global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType.Other) {
            DirectoryType = other.DirectoryType;
          }
          if (other.HasOriginalPath) {
            OriginalPath = other.OriginalPath;
          }
          if (other.Size != 0L) {
            Size = other.Size;
          }
          // Both lists append, keeping this instance's entries first.
          completeFiles_.Add(other.completeFiles_);
          incompleteFiles_.Add(other.incompleteFiles_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(pb::CodedInputStream input) {
          input.ReadRawMessage(this);
        }

        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
            // Same end-group stop as the outer parser.
            if ((tag & 7) == 4) {
              return;
            }
            switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                Id = input.ReadInt64();
                break;
              }
              case 16: {
                BackupType = (global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.BackupType) input.ReadEnum();
                break;
              }
              case 24: {
                // Numbers outside 0, 10 to 14 and 20 are kept by the cast as unnamed values.
                DirectoryType = (global::CyraTra.Common.Network.Message.AS041002Response.Types.Directory.Types.DirectoryType) input.ReadEnum();
                break;
              }
              case 34: {
                OriginalPath = input.ReadString();
                break;
              }
              case 40: {
                Size = input.ReadInt64();
                break;
              }
              case 50: {
                // Each tag-50 occurrence appends one File to CompleteFiles.
                completeFiles_.AddEntriesFrom(ref input, _repeated_completeFiles_codec);
                break;
              }
              case 58: {
                incompleteFiles_.AddEntriesFrom(ref input, _repeated_incompleteFiles_codec);
                break;
              }
            }
          }
        }

        #region Nested types
        /// <summary>Container for nested types declared in the Directory message type.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types {
          /// <summary>
          /// 备份类型
          /// </summary>
          public enum BackupType {
            /// <summary>
            /// Not, the zero member, is BackupType's default and is never written.
            /// </summary>
            [pbr::OriginalName("NOT")] Not = 0,
            [pbr::OriginalName("MUST")] Must = 1,
            [pbr::OriginalName("OPTIONAL")] Optional = 2,
          }

          /// <summary>
          /// 目录类型
          /// </summary>
          public enum DirectoryType {
            /// <summary>
            /// Other, the zero member, is DirectoryType's default and is never written.
            /// </summary>
            [pbr::OriginalName("OTHER")] Other = 0,
            [pbr::OriginalName("DESKTOP")] Desktop = 10,
            [pbr::OriginalName("DOCUMENT")] Document = 11,
            [pbr::OriginalName("PICTURE")] Picture = 12,
            [pbr::OriginalName("VIDEO")] Video = 13,
            [pbr::OriginalName("MUSIC")] Music = 14,
            [pbr::OriginalName("DOWNLOAD")] Download = 20,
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
