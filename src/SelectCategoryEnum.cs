/// <summary>
/// Catalogue category IDs the meeting and dining room layouts look for. The dining ones are those
/// the living room layout uses; the program names no ID for the meeting room categories, so those
/// hold values no category has.
/// </summary>
public enum SelectCategoryEnum
{
    餐桌 = 1110,
    餐椅 = 1115,
    餐边柜 = 1120,
    餐厅背景墙 = 7110,
    会议桌 = -1,
    功能会议桌 = -2,
    会议椅 = -3,
    投影墙 = -4,
    大会议椅 = -5,
    小会议椅类 = -6,
    高背会议椅 = -7,
    低背会议椅类 = -8,
}
