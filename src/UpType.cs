/// <summary>
/// Tab of the part upgrade screen (UIPartUpGrade2): grade up or star up.
/// </summary>
public enum UpType
{
    UpType_Grade = 0,
    UpType_Star = 1,
}
