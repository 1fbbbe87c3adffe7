// The tester's part around the header that VT_TE_Function writes, and no more: a short test plan.
// Usage: TestPlan <device> <wafer id> <lot id> <test number>
#include <stdlib.h>
#define ABORT_TEST_PLN() exit(1)
#include "C:/CRAFT/VT_TE_Function.h"

int main(int argc, char *argv[]) {
    string device_name = argv[1];
    int test_no = atoi(argv[4]);
    TestSpec_Fun_Std(device_name);
    wafer_id_check(argv[2], 8);
    lot_id_check(argv[3], 9);
    cout << "limits " << test_no << ": " << limit_spec_min[test_no] << " " << limit_spec_max[test_no] << endl;
    string count = ini_rd("Run", "Count");
    int runs = (count == "Null" ? 0 : atoi(count.c_str())) + 1;
    ini_wr("Run", "Count", runs);
    cout << "run " << runs << endl;
    cout << "lot part " << split(argv[3], "-", 1) << endl;
    double limits[2] = { limit_spec_min[test_no], limit_spec_max[test_no] };
    cout << "max " << GetMax_value(limits, 2) << " min " << GetMin_value(limits, 2) << endl;
    Dec2Bin(0, "test no", test_no, 8, MSB);
    Dec2Bin(0, "test no", test_no, 8, LSB);
    GetNowTime();
    cout << "date " << Year << "-" << Month << "-" << Day_m << " weekday " << Day_w << " day " << Day_y
         << " week " << Week_m << "/" << Week_y << " time " << Hour << ":" << Minute << endl;
    release();
    return 0;
}
