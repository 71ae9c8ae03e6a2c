/*
 * Models a wall opening (door, pass, window, bay window or L-shaped bay window) that can hang on a
 * face wall and a back wall. Each wall is held as a GUID and looked up through the DataContext on
 * every read. The static factories check the type, work out display sizes at ten times the
 * specification, register the new object with the DataContext and return it with no wall attached.
 * The Attach methods then store a wall GUID and a non-negative offset along that wall, and the
 * Delete methods clear both. WriteToXML and SetValuesFromSelfElement use matching attribute and
 * element names, and both end by passing control to the base class.
 */
namespace GaiaDrawingEnginee.Attachment
{
    using System;
    using UnityEngine;
    using System.Xml;
    using System.Xml.Linq;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://Gaia.example")]
    public class DoubleFaceAttachment : AttachmentBase
    {
        private const string _XMLElementName = "DoubleFaceAttachment";
        
        #region member variables

        /// <summary>
        /// Private backing for the read-only Type override. Only the factories and the XML reader
        /// set it, yet it is still serialized as a data member.
        /// </summary>
        [DataMember]
        private AttachmentType AttachmentType { get; set; }
        /// <summary>
        /// WALL API
        /// </summary>
        public override AttachmentType Type
        {
            get { return AttachmentType; }
        }

        [DataMember]
        public bool IsEntrance { get; private set; }

        [DataMember]
        public Specification3 Specification { get; private set; } //规格

        /// <summary>
        /// Nullable height. WriteToXML writes null as an empty attribute, and
        /// SetValuesFromSelfElement turns that empty attribute back into null.
        /// </summary>
        [DataMember]
        public int? HeightFromGround { get; private set; }

        /// <summary>
        /// Distance from the face wall's start point. UpdateOffsetOfFaceWallStartingPoint keeps it
        /// at zero or above, and DeleteToFaceWall resets it to 0.
        /// </summary>
        [DataMember]
        public int OffsetOfFaceWallLineStartingPoint { get; private set; }

        [DataMember]
        public bool mirrorX { get; private set; } //移动时X镜像
        
        [DataMember]
        public bool mirrorZ { get; private set; } //移动时Z镜像

        /// <summary>
        /// Back-wall counterpart of the face offset. DeleteToBackWall resets it to 0.
        /// </summary>
        [DataMember]
        public int OffsetOfBackWallLineStartingPoint { get; set; }

        [DataMember]
        public string AttachedWallFaceGUID { get; private set; }

        [DataMember]
        public string AttachedWallBackGUID { get; private set; }

        /// <summary>
        /// Looked up through the DataContext on every access rather than cached, so it always
        /// follows the GUID currently stored.
        /// </summary>
        public GaiaWall faceWall { get { return DataContext.GetWall(AttachedWallFaceGUID); } }
        public GaiaWall backWall { get { return DataContext.GetWall(AttachedWallBackGUID); } }

        /// <summary>
        /// These two flags have no DataMember attribute, so data contract serialization leaves them
        /// out, unlike the state around them.
        /// </summary>
        public bool faceRoomNeedChange { get; set; }
        public bool backRoomNeedChange { get; set; }

        /// <summary>
        /// if this double attachment is for setting the thickness of wall only
        /// </summary>
        [DataMember]
        public bool isSetted { get; private set; }

        [DataMember]
        public Specification3 displaySpecification { get; private set; }  // specification to display

        [DataMember]
        public Specification3 LWinBSpecification { get; private set; } // Win b specification, only used for LBayWindow

        [DataMember]
        public Specification3 LWinBDisplaySpecification { get; private set; }  // Win b specification to display

        /// <summary>
        /// The factories set this from the chosen display width, or from window B's width times ten
        /// for the L-shaped window. The XML reader sets it to 0 when the attribute is missing.
        /// </summary>
        [DataMember]
        public int DisplayMesawidth { get; private set; } // mesh display width

        [DataMember]
        public Vector3 CADPosition { get; set; }
        /// <summary>
        /// Builds a third box from the other two: width and height come from Specification and
        /// length comes from LWinBSpecification.Width. For example, A at 24 wide and 150 high with
        /// B at 80 wide gives 24 × 80 × 150. Both specifications must be non-null.
        /// </summary>
        public Specification3 LWinCSpecification3
        {
            get { return new Specification3() { Width = Specification.Width, Length = LWinBSpecification.Width, Height = Specification.Height }; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Allows only one face wall. The method throws if a face GUID is already set, so
        /// DeleteToFaceWall must run before reattaching. The GUID is stored before the offset
        /// check, so a negative offset throws with the GUID already recorded.
        /// </summary>
        internal void AttachToFaceWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(this.AttachedWallFaceGUID))
            {
                throw new DrawingEngineeException("已经附加到正面的增上了.");
            }

            this.AttachedWallFaceGUID = wall.GUID;
            this.UpdateOffsetOfFaceWallStartingPoint(offsetOfWallStartingPoint);
        }

        /// <summary>
        /// Same rules as AttachToFaceWall, applied to the back-wall GUID and offset.
        /// </summary>
        internal void AttachToBackWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(this.AttachedWallBackGUID))
            {
                throw new DrawingEngineeException("已经附加到反面的增上了.");
            }

            this.AttachedWallBackGUID = wall.GUID;
            this.UpdateOffsetOfBackWallStartingPoint(offsetOfWallStartingPoint);
        }

        /// <summary>
        /// Clears the face wall without any check, so calling it on an attachment that has no face
        /// wall is harmless.
        /// </summary>
        internal void DeleteToFaceWall()
        {
            this.AttachedWallFaceGUID = null;
            this.OffsetOfFaceWallLineStartingPoint = 0;
        }

        internal void DeleteToBackWall()
        {
            this.AttachedWallBackGUID = null;
            this.OffsetOfBackWallLineStartingPoint = 0;
        }

        /// <summary>
        /// Replaces the specification, height and display specification together. isUserSetting can
        /// only raise isSetted to true and never clears it.
        /// </summary>
        internal void UpdUpdateSpecificationAndHeightFromGroundate(Specification3 specification, int? heightFromGround, bool isUserSetting, Specification3 displaySpecification)
        {
            this.Specification = specification;
            this.HeightFromGround = heightFromGround;
            this.displaySpecification = displaySpecification;
            if (isUserSetting)
            {
                this.isSetted = true;
            }
        }
        /// <summary>
        /// The L-shaped window variant also replaces window B's two specifications, and it always
        /// marks isSetted.
        /// </summary>
        internal void UpdUpdateLWinSpecificationAndHeightFromGroundate(Specification3 Aspecification, int? heightFromGround, Specification3 AdisplaySpecification,
            Specification3 Bspecification, Specification3 BdisplaySpecification)
        {
            this.Specification = Aspecification;
            this.HeightFromGround = heightFromGround;
            this.displaySpecification = AdisplaySpecification;
            this.LWinBSpecification = Bspecification;
            this.LWinBDisplaySpecification = BdisplaySpecification;
            this.isSetted = true;
        }
        /// <summary>
        /// Zero is accepted and only negative values throw. The parameter name has a typo but the
        /// check is the one the attach methods rely on.
        /// </summary>
        internal void UpdateOffsetOfFaceWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
            {
                throw new ExecutionEngineException("Invalid OffsetOfFaceWallLineStartingPoint (" + offsetOffaseWallStartingPoint.ToString() + ").");
            }

            this.OffsetOfFaceWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        internal void UpdateOffsetOfBackWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
            {
                throw new ExecutionEngineException("Invalid OffsetOfBackWallLineStartingPoint (" + offsetOffaseWallStartingPoint.ToString() + ").");
            }

            this.OffsetOfBackWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        internal void UpdateMirror(bool mX, bool mZ)
        {
            this.mirrorX = mX;
            this.mirrorZ = mZ;
        }
        #endregion

        #region CreateAttachment

        /// <summary>
        /// Create a attachment. The attachment would not attached to any wall after creating.
        /// </summary>
        internal static DoubleFaceAttachment CreateAttachment(DataContext dataContext, AttachmentType type, Specification3 specification, int heightFromGround, bool isEntrance, bool mirrorX, bool mirrorZ,
            Specification3 displaySpecification)
        {
            // Only these five types pass. Any other type throws, including LBayWindow, which is
            // created through CreateAttachmentLWin instead.
            switch (type)
            {
                case AttachmentType.Door:
                case AttachmentType.Pass:
                case AttachmentType.Window:
                case AttachmentType.BayWindow:
                case AttachmentType.FrenchWindow:
                    break;

                default:
                    {
						throw new DrawingEngineeException("只有门，窗户，哑口才可以调这这个函数.(DoubleFaceAttachment.CreateAttachment)");
                    }
            }

            // Only doors may be flagged as an entrance. canDragToOtherWall later uses this flag to
            // pin the door in place.
            if (isEntrance == true && type != AttachmentType.Door)
            {
				throw new DrawingEngineeException("只有门,才可以设置是否为入门附件.(DoubleFaceAttachment.CreateAttachment)");
            }

            // 显示在3D场景中的size 放大10倍
            var displaysize = new Specification3()
            {
                Width = specification.Width * 10,
                Length = specification.Length * 10,
                Height = specification.Height * 10
            };

            // A supplied display specification replaces the ten-times default entirely. For
            // example, a 90 × 24 × 210 opening becomes 900 × 240 × 2100 only when
            // displaySpecification is null.
            if (displaySpecification != null)
            {
                displaysize = displaySpecification;
            }

            // The new object starts with no wall GUIDs and zero offsets. Window B's specifications
            // are zero-filled but non-null so that WriteToXML can serialize them. DisplayMesawidth
            // copies the width of whichever display size was chosen.
            DoubleFaceAttachment attachment = new DoubleFaceAttachment()
            {
                Specification = specification,
                HeightFromGround = heightFromGround,
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                AttachmentType = type,
                IsEntrance = isEntrance,
                mirrorX = mirrorX,
                mirrorZ = mirrorZ,
                isSetted = false,
                displaySpecification = displaysize,     // 此处是3D Mesh的长宽高 放大10倍
                LWinBDisplaySpecification = new Specification3 { Width = 0, Length = 0, Height = 0 },
                LWinBSpecification = new Specification3 { Width = 0, Length = 0, Height = 0 },
                DisplayMesawidth = displaysize.Width       // mesh 的Z轴长度好了 
            };

            // The attachment is registered before it is returned. The caller attaches it to walls
            // afterwards.
            dataContext.AddAttachment(attachment);
            return attachment;
        }

        /// <summary>
        /// Has no type or entrance checks and no display override: both display specifications are
        /// always ten times their inputs. DisplayMesawidth comes from window B, so a B width of 60
        /// gives 600.
        /// </summary>
        internal static DoubleFaceAttachment CreateAttachmentLWin(DataContext dataContext, Specification3 WinA_Specification, Specification3 WinB_Specification, int heightFromGround)
        {
            DoubleFaceAttachment attachmentLWin = new DoubleFaceAttachment()
            {
                Specification = WinA_Specification,
                HeightFromGround = heightFromGround,
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                AttachmentType = AttachmentType.LBayWindow,
                IsEntrance = false,
                mirrorX = false,
                mirrorZ = false,
                isSetted = false,
                displaySpecification = new Specification3
                {
                    Width = WinA_Specification.Width * 10,
                    Length = WinA_Specification.Length * 10,
                    Height = WinA_Specification.Height * 10
                },
                LWinBDisplaySpecification = new Specification3
                {
                    Width = WinB_Specification.Width * 10,
                    Length = WinB_Specification.Length * 10,
                    Height = WinB_Specification.Height * 10
                },
                LWinBSpecification = WinB_Specification,
                DisplayMesawidth = WinB_Specification.Width * 10       // mesh 的Z轴长度好了 
            };
            dataContext.AddAttachment(attachmentLWin);
            return attachmentLWin;
        }

        // drag to other wall
        public bool canDragToOtherWall()
        {
            // Allowed unless one of the branches below forbids it.
            bool canDrag = true;

            // 入口门，直接不能拖走
            if (IsEntrance)
            {
                // An entrance door can never be dragged, whatever walls it is attached to.
                canDrag = false;
            }
            // 如果有另外一个wall也在拖走路径上， 挂两个墙的，直接不能拖走
            else if (!string.IsNullOrEmpty(AttachedWallFaceGUID) && !string.IsNullOrEmpty(AttachedWallBackGUID))
            {
                // An attachment on both walls is pinned. One with a single wall or no wall stays
                // draggable.
                canDrag = false;
            }
            return canDrag;
        }

        /// <summary>
        /// Sets IsDeleted before removing the object from the DataContext.
        /// </summary>
        internal void Delete()
        {
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        #endregion

        #region Redo/Undo

        public DoubleFaceAttachment Clone()
        {
            return CloneExtension.Copy(this);
        }

        #endregion

        #region Write/Read

        /// <summary>
        /// Scalars are written as attributes, and each Specification3 and CADPosition as a child
        /// element. SetValuesFromSelfElement reads them back under the same names, and the
        /// base-class overload writes shared state last.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("IsEntrance", this.IsEntrance.ToString());
            selfElement.SetAttribute("AttachmentType", this.AttachmentType.ToString());

            XmlElement specificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(specificationElement);
            this.Specification.SetXmlElementAttributes(specificationElement);

            XmlElement specificationElementDis = document.CreateElement("displaySpecification");
            selfElement.AppendChild(specificationElementDis);
            this.displaySpecification.SetXmlElementAttributes(specificationElementDis);

            XmlElement LWinBSpecification = document.CreateElement("LWinBSpecification");
            selfElement.AppendChild(LWinBSpecification);
            this.LWinBSpecification.SetXmlElementAttributes(LWinBSpecification);

            XmlElement LWinBDisplaySpecification = document.CreateElement("LWinBDisplaySpecification");
            selfElement.AppendChild(LWinBDisplaySpecification);
            this.LWinBDisplaySpecification.SetXmlElementAttributes(LWinBDisplaySpecification);

            XmlElement CADPositionElement = document.CreateElement("CADPosition");
            selfElement.AppendChild(CADPositionElement);
            Vector3Extensions.SetXmlElementAttributes(this.CADPosition, CADPositionElement);

            // A null height is written as an empty string, which the reader maps back to null.
            selfElement.SetAttribute("HeightFromGround", (!this.HeightFromGround.HasValue) ? "" : this.HeightFromGround.Value.ToString());
            selfElement.SetAttribute("OffsetOfFaceWallLineStartingPoint", this.OffsetOfFaceWallLineStartingPoint.ToString());
            selfElement.SetAttribute("OffsetOfBackWallLineStartingPoint", this.OffsetOfBackWallLineStartingPoint.ToString());
            selfElement.SetAttribute("AttachedWallFaceGUID", this.AttachedWallFaceGUID);
            selfElement.SetAttribute("AttachedWallBackGUID", this.AttachedWallBackGUID);
            selfElement.SetAttribute("mirrorX", this.mirrorX.ToString());
            selfElement.SetAttribute("mirrorZ", this.mirrorZ.ToString());
            selfElement.SetAttribute("isSetted", this.isSetted.ToString());

            selfElement.SetAttribute("DisplayMesawidth", this.DisplayMesawidth.ToString());

            XmlStringHelper.SetXmlAttribute(this, "AttachedWallBackGUID", selfElement);

            this.WriteToXML(selfElement);
        }

        /// <summary>
        /// IsEntrance, AttachmentType, HeightFromGround, both wall GUIDs and both offsets must be
        /// present, because their .Value is read without a null check. The remaining entries are
        /// optional and get defaults when missing.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // Older XML may lack CADPosition. In that case the position falls back to
            // Vector3.zero.
            if (selfElement.Element("CADPosition") != null)
            {
                this.CADPosition = new Vector3(); // 防止赋值的过程有问题
                Vector3 localPostion = new Vector3();

                Vector3Extensions.SetValues(ref localPostion, selfElement.Element("CADPosition"));

                this.CADPosition = localPostion;
            }
            else
            {
                this.CADPosition = Vector3.zero;
            }

            this.IsEntrance = Boolean.Parse(selfElement.Attribute("IsEntrance").Value);
            this.AttachmentType = (AttachmentType)Enum.Parse(typeof(AttachmentType), selfElement.Attribute("AttachmentType").Value);

            // Each specification is replaced by a new Specification3 before it is read. A missing
            // element therefore yields a default object rather than keeping the previous value.
            this.Specification = new Specification3();
            XElement specificationElement = selfElement.Element("Specification");
            if (specificationElement != null)
            {
                this.Specification.SetValues(specificationElement);
            }

            this.displaySpecification = new Specification3();
            XElement displaySpecificationElement = selfElement.Element("displaySpecification");
            if (displaySpecificationElement != null)
            {
                this.displaySpecification.SetValues(displaySpecificationElement);
            }

            this.LWinBSpecification = new Specification3();
            XElement LWinBSpecification = selfElement.Element("LWinBSpecification");
            if (LWinBSpecification != null)
            {
                this.LWinBSpecification.SetValues(LWinBSpecification);
            }

            this.LWinBDisplaySpecification = new Specification3();
            XElement LWinBDisplaySpecification = selfElement.Element("LWinBDisplaySpecification");
            if (LWinBDisplaySpecification != null)
            {
                this.LWinBDisplaySpecification.SetValues(LWinBDisplaySpecification);
            }

            // An empty attribute means the height was null when written. Any other text must parse
            // as an integer or an exception is thrown.
            if (selfElement.Attribute("HeightFromGround").Value == "")
            {
                this.HeightFromGround = null;
            }
            else
            {
                this.HeightFromGround = Int32.Parse(selfElement.Attribute("HeightFromGround").Value);
            }
            this.AttachedWallFaceGUID = selfElement.Attribute("AttachedWallFaceGUID").Value;
            this.AttachedWallBackGUID = selfElement.Attribute("AttachedWallBackGUID").Value;
            // The two mirror flags and isSetted are left as they were when their attribute is
            // missing. They are not reset to false.
            if (selfElement.Attribute("mirrorX") != null)
                this.mirrorX = Boolean.Parse(selfElement.Attribute("mirrorX").Value);
            if (selfElement.Attribute("mirrorZ") != null)
                this.mirrorZ = Boolean.Parse(selfElement.Attribute("mirrorZ").Value);

            if (selfElement.Attribute("isSetted") != null)
                this.isSetted = Boolean.Parse(selfElement.Attribute("isSetted").Value);

            this.OffsetOfFaceWallLineStartingPoint = Int32.Parse(selfElement.Attribute("OffsetOfFaceWallLineStartingPoint").Value);
            this.OffsetOfBackWallLineStartingPoint = Int32.Parse(selfElement.Attribute("OffsetOfBackWallLineStartingPoint").Value);
            XmlStringHelper.SetValueFromXml(this, "AttachedWallBackGUID", selfElement);
            // DisplayMesawidth falls back to 0 when the attribute is missing.
            if (selfElement.Attribute("DisplayMesawidth") != null)
                this.DisplayMesawidth = Int32.Parse(selfElement.Attribute("DisplayMesawidth").Value); //为了兼容
            else
                this.DisplayMesawidth = 0;

            // The base class reads its shared state last, after every field of this class has been
            // set.
            this._SetValuesFromXmlElement(selfElement, dataContext);
        }

        #endregion
    }
}
