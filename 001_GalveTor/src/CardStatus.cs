/*
 * Declares two card states, available and invalid, with nothing else.
 */
namespace GalveTor {
    enum CardStatus {
        CS_Available,       // 可用
        CS_Invalid,         // 不可用

    }

}
