/*
 * Internal equalizer contract whose calls identify bands and selections by a short index or id;
 * the OK-in-band handler returns a bool result.
 */
namespace PriroRel.VideoPanels.Equalizer
{
    interface IEqualizerIternalApi
    {
        void IEqualizerIternalApi_Select(short id);


        void IEqualizerIternalApi_OnBandValueChange(short index);


        bool IEqualizerIternalApi_OnOkInBand();


        void IEqualizerIternalApi_SetEqualizervalue(short index, short value);

        void IEqualizerIternalApi_FocusFromBands(bool isLast);



    }
}
