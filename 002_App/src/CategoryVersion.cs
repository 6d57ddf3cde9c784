/// <summary>
/// Category versions numbered explicitly: None is 0, and the named versions count up from 1 to 5 in
/// declaration order.
/// </summary>
public enum CategoryVersion {
    None = 0,
    CatR_2013 = 1,
    CatR_2017 = 2,
    CatR_2019 = 3,
    CatR_2022 = 4,
    CatInstr_2015 = 5

}
