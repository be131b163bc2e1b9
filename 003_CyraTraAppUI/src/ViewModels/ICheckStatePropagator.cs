namespace CyraTra.AppUI.ViewModels
{
    /// <summary>
    /// チェック状態の伝搬を行う機能
    /// ツリーノードのチェック状態に関係する処理の窓口
    /// </summary>
    public interface ICheckStatePropagator
    {
        /// <summary>
        /// 親のチェック状態から子孫へ伝搬させる
        /// </summary>
        void PropagateDown(FileNodeViewModel node);

        /// <summary>
        /// 子孫たちのチェック状態から親のチェック状態を伝搬する
        /// </summary>
        void PropagateUp(FileNodeViewModel node);
    }
}
