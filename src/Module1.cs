/*
 * Writes a C++ header for a test program, but only after a server lookup approves the current
 * machine. Main first deletes any earlier copy of the header, then works out the exe's folder path
 * and folder name and posts the machine name to an HTTP endpoint. If the reply contains both the
 * machine name and a fixed marker string, it writes the header line by line, putting the exe's
 * folder into the generated path literals, and then marks the file Hidden. Otherwise it shows an
 * error box and writes nothing. The only shared state is the static Tester_Name, which is set
 * before the request.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace VT_TE_Function
{
    /// <summary>
    /// VB-style static module that holds the entry point and the machine name used for the lookup.
    /// </summary>
    [StandardModule]
    internal sealed class Module1
    {
        /// <summary>
        /// Runs once per launch and takes no arguments. Its result is the header file on disk, or
        /// no file at all; nothing is returned.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The old header is removed before the check, so a machine that fails the check ends
            // with no header rather than a stale one.
            if (My.MyProject.Computer.FileSystem.FileExists("C:/CRAFT/VT_TE_Function.h"))
            {
                // Sets the file's attributes back to Normal through a late-bound
                // Scripting.FileSystemObject before the delete. A successful run ends by marking
                // the file Hidden, and this undoes that.
                NewLateBinding.LateSetComplex(NewLateBinding.LateGet(Interaction.CreateObject("Scripting.FileSystemObject"), null, "GetFile", new object[]
                {
                    "C:/CRAFT/VT_TE_Function.h"
                }, null, null, null), null, "Attributes", new object[]
                {
                    FileAttribute.Normal
                }, null, null, false, true);
                FileSystem.Kill("C:/CRAFT/VT_TE_Function.h");
            }
            // Backslashes become forward slashes so that one '/' split serves both the folder-name
            // and folder-path steps. It also keeps backslash escapes out of the C++ string
            // literals generated later.
            string exePath = System.Reflection.Assembly.GetEntryAssembly().Location.Replace("\\", "/");
            // This takes the index of the next-to-last path segment, which is the name of the
            // folder holding the exe. For example, "D:/SetupProgram/ABC/VT_TE_Function.exe" splits
            // into four parts, so UBound is 3, folderIndex is 2, and the folder name is "ABC".
            int folderIndex = Information.UBound(Strings.Split(exePath, "/")) - 1;
            string exeFolderName = Strings.Split(exePath, "/")[folderIndex];
            // Takes everything before the exe's file name, including the trailing slash, so
            // "D:/SetupProgram/ABC/VT_TE_Function.exe" gives "D:/SetupProgram/ABC/". The split is
            // on this literal file name, so an exe under another name leaves the whole path here.
            string exeFolder = Strings.Split(exePath, "VT_TE_Function.exe")[0];
            // Stored in the static field because it is used twice: in the query string and in the
            // reply check.
            Tester_Name = Environment.MachineName;
            WebClient webClient = new WebClient();
            NameValueCollection nameValueCollection = new NameValueCollection();
            // The machine name is appended to the query as is, with no escaping. The form body
            // sent below carries only an empty "content" field.
            string address = "http://mes.example/mes/ajaxprocess.aspx?ACode=ACCESS_CODE_PLACEHOLDER&Action=GetMachineAttribute&ItemName=" + Tester_Name + "&Rand=9876";
            nameValueCollection.Add("content", "");
            // Synchronous POST. An exception from it ends Main before anything is written, though
            // the old header is already gone.
            byte[] bytes = webClient.UploadValues(address, "POST", nameValueCollection);
            // Decoded with the system's default code page.
            string reply = Encoding.Default.GetString(bytes);
            // Approval is a plain substring test. InStr returns 0 when the text is absent, so the
            // reply must contain both the machine name and the fixed marker somewhere; no other
            // structure in the reply is parsed.
            if (Strings.InStr(reply, Tester_Name) != 0 && Strings.InStr(reply, "Chroma") != 0)
            {
                // Creating and disposing the file truncates it, so the append-mode writer below
                // starts on an empty file.
                File.Open("C:/CRAFT/VT_TE_Function.h", FileMode.Create).Dispose();
                StreamWriter streamWriter = new StreamWriter("C:/CRAFT/VT_TE_Function.h", true, Encoding.UTF8);
                // Include guard for the generated header. Every line up to the #endif is emitted
                // word for word as C++ source.
                streamWriter.WriteLine("#ifndef _testlimit_spec_H");
                streamWriter.WriteLine("#define _testlimit_spec_H");
                streamWriter.WriteLine("#include <iostream>");
                streamWriter.WriteLine("#include <fstream>");
                streamWriter.WriteLine("#include <sstream>");
                streamWriter.WriteLine("#include <string>");
                streamWriter.WriteLine("#include <vector>");
                streamWriter.WriteLine("#include <windows.h>");
                streamWriter.WriteLine("#include <iomanip>");
                streamWriter.WriteLine("using namespace std;");
                streamWriter.WriteLine("#include <time.h>");
                // Globals shared by the generated functions. now_time is filled by GetNowTime,
                // ini_path is set by TestSpec_Fun_Std and read by ini_wr and ini_rd, the two limit
                // arrays are indexed by test number, and LSB and MSB are the two mode values that
                // Dec2Bin compares against.
                streamWriter.WriteLine("time_t now_time;");
                streamWriter.WriteLine("std::string ini_path;");
                streamWriter.WriteLine("double   limit_spec_min[10000] = { 0 };");
                streamWriter.WriteLine("double   limit_spec_max[10000] = { 0 };");
                streamWriter.WriteLine("int      debug_flag = 1;");
                streamWriter.WriteLine("int LSB = 0;");
                streamWriter.WriteLine("int MSB = 1;");
                // Prints one table row and pads each cell, left-aligned, to the width at the same
                // index in max. The columns and row arguments are not read.
                streamWriter.WriteLine("void Draw_Datas(vector<int> max, vector<string> Str, int columns, int row) {");
                streamWriter.WriteLine("    for (int i = 0; i < Str.size(); i++) {");
                streamWriter.WriteLine("        cout << \"|\"<< setw(max[i]) << setiosflags(ios::left) << Str[i];");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    cout << \"|\"<< endl; ");
                streamWriter.WriteLine("}");
                // Removes leading and trailing tabs, CRs and LFs in place; spaces are kept. It
                // returns the changed string, so the caller's argument changes too. A string made
                // only of these characters becomes empty.
                streamWriter.WriteLine("string Trim_Exec(string & str) {");
                streamWriter.WriteLine("    str.erase(0, str.find_first_not_of(\"\\t\\r\\n\"));");
                streamWriter.WriteLine("    str.erase(str.find_last_not_of(\"\\t\\r\\n\") + 1);");
                streamWriter.WriteLine("    return str;");
                streamWriter.WriteLine("}");
                // Generated loader. It first requires a fixed four-character computer-name prefix
                // and a specific UI executable, and aborts the test plan otherwise. It then picks
                // the limit CSV and the matching ini path and fills the limit arrays from the CSV.
                streamWriter.WriteLine("void TestSpec_Fun_Std(string & device_name){");
                streamWriter.WriteLine("    char PC_Name[128];");
                streamWriter.WriteLine("    DWORD SIZE=128;");
                streamWriter.WriteLine("    GetComputerName(PC_Name,&SIZE);");
                streamWriter.WriteLine("    string tester_name,prod_path,app_path,UI_path;");
                // Only the first four characters of the computer name are copied, so only that
                // prefix is compared.
                streamWriter.WriteLine("    for(int i=0;i<4;i++){tester_name+=PC_Name[i];}");
                streamWriter.WriteLine("    UI_path=\"C:/Chroma/bin/Release/Chroma.exe\";");
                streamWriter.WriteLine("    ifstream UI_check(UI_path, ios::in); ");
                streamWriter.WriteLine("    if (tester_name!=\"TTH-\" || !UI_check ) {");
                streamWriter.WriteLine("        MessageBoxA(NULL,\"This Tester is illegal, please confirm !\",\"Error\", MB_OK + 16); ");
                streamWriter.WriteLine("        ABORT_TEST_PLN();");
                streamWriter.WriteLine("    }");
                // The exe's folder is pasted in when the header is generated, so this fallback
                // points at wherever the generator ran. The two candidates below use the exe's
                // folder name under two fixed roots.
                streamWriter.WriteLine("    string test_limit_name = \"" + exeFolder + "TestLimit_Spec_\"+ device_name + \".csv\";");
                streamWriter.WriteLine("    app_path=\"D:/SetupProgram/" + exeFolderName + "/TestLimit_Spec_\" + device_name + \".csv\";");
                streamWriter.WriteLine("    prod_path=\"D:/LocalProgram/" + exeFolderName + "/TestLimit_Spec_\"+ device_name + \".csv\";");
                streamWriter.WriteLine("    ifstream inFile1(prod_path, ios::in);                                   //open file and into read mode  ");
                streamWriter.WriteLine("    ifstream inFile2(app_path, ios::in);");
                // Priority is the LocalProgram copy, then the SetupProgram copy, then the
                // fallback. ini_path follows the same choice, so ini_wr and ini_rd use the folder
                // where the limits were found.
                streamWriter.WriteLine("    if (inFile1) {");
                streamWriter.WriteLine("       test_limit_name=prod_path;");
                streamWriter.WriteLine("       ini_path=\"D:/LocalProgram/" + exeFolderName + "/temp_file.ini\";");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    else if (inFile2) {");
                streamWriter.WriteLine("       test_limit_name= app_path;");
                streamWriter.WriteLine("       ini_path=\"D:/SetupProgram/" + exeFolderName + "/temp_file.ini\";");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    else {");
                streamWriter.WriteLine("       ini_path=\"" + exeFolder + "temp_file.ini\";");
                streamWriter.WriteLine("    }");
                // The chosen name is opened again. If even that file is missing, the user gets a
                // console line and a message box, and the plan aborts.
                streamWriter.WriteLine("    ifstream inFile(test_limit_name, ios::in);");
                streamWriter.WriteLine("    if (!inFile) {");
                streamWriter.WriteLine("       cout << test_limit_name << \" is not exist , please Contact PTE and check it !\\n\"<< endl;  ");
                streamWriter.WriteLine("       test_limit_name +=  \"  is not exist !\\nThe program should be placed in D:/SetupProgram or D:/LocalProgram using the UI\\nplease Contact PTE and check it !\" ;");
                streamWriter.WriteLine("       MessageBoxA(NULL, test_limit_name.c_str(), \"Error\" , MB_OK + 16);");
                streamWriter.WriteLine("       ABORT_TEST_PLN();");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    if (debug_flag) { cout << \" testlimit file : \"<< test_limit_name << endl; }");
                streamWriter.WriteLine("    string line, LimitSpec_Name, Pin_Name, Spec_SN, Unit, LimitSpec_Max, LimitSpec_Min;");
                streamWriter.WriteLine("    int aa, lines = 0;");
                streamWriter.WriteLine("    if (debug_flag) {");
                streamWriter.WriteLine("        Draw_Datas({40,13,8,6,10,11}, {\"----------------------------------------\",\"-------------\",\"--------\",\"------\",\"----------\",\"-----------\"}, 6, 1);");
                streamWriter.WriteLine("        Draw_Datas({40,13,8,6,10,11}, {\"Test Item:                              \",\"Pin_Name:    \",\"Test No:\",\"Unit: \",\"Low Limit:\",\"High Limit:\"}, 6, 1);");
                streamWriter.WriteLine("        Draw_Datas({40,13,8,6,10,11}, {\"========================================\",\"=============\",\"========\",\"======\",\"==========\",\"===========\"}, 6, 1);");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    while (getline(inFile, line)){                                            //read contents of file in line mode and finish at file's eof ");
                streamWriter.WriteLine("        lines++;");
                streamWriter.WriteLine("        istringstream sin(line);");
                streamWriter.WriteLine("        vector<string> fields;");
                streamWriter.WriteLine("        string field;");
                streamWriter.WriteLine("        while (getline(sin, field, ',')) {                                    //put istringstream into string vector and separate by ','");
                streamWriter.WriteLine("            fields.push_back(field);");
                streamWriter.WriteLine("        }");
                // Missing columns, as in a blank line or a row cut short, read as empty. Rows whose
                // third column is "Spec_SN" (the header) or empty are skipped. The columns are in
                // the order name, pin, number, unit, max, min.
                streamWriter.WriteLine("        fields.resize(6);");
                streamWriter.WriteLine("        if (Trim_Exec(fields[2]) != \"Spec_SN\" && fields[2].length() != 0) {   //convert testlimit spec into float and put into test arrary;");
                streamWriter.WriteLine("            LimitSpec_Name = Trim_Exec(fields[0]);");
                streamWriter.WriteLine("            Pin_Name = Trim_Exec(fields[1]);");
                streamWriter.WriteLine("            Spec_SN = Trim_Exec(fields[2]);");
                streamWriter.WriteLine("            Unit = Trim_Exec(fields[3]);");
                streamWriter.WriteLine("            LimitSpec_Max = Trim_Exec(fields[4]);");
                streamWriter.WriteLine("            LimitSpec_Min = Trim_Exec(fields[5]);");
                // The test number is the array index. For example, the row "Vth,P1,12,V,1.5,0.5"
                // stores 1.5 in limit_spec_max[12] and 0.5 in limit_spec_min[12]. Numbers must
                // stay within 0..9999 to fit the arrays. atoi and atof give 0 for text that is not
                // a number, and a later row with the same number overwrites an earlier one.
                streamWriter.WriteLine("            aa = atoi(Spec_SN.c_str());");
                streamWriter.WriteLine("            limit_spec_max[aa] = atof(LimitSpec_Max.c_str());");
                streamWriter.WriteLine("            limit_spec_min[aa] = atof(LimitSpec_Min.c_str());");
                streamWriter.WriteLine("            if (debug_flag) {");
                // Min is printed before max, the reverse of the CSV column order, so the values
                // line up under the "Low Limit" and "High Limit" headings.
                streamWriter.WriteLine("                Draw_Datas({40,13,8,6,10,11}, {LimitSpec_Name,Pin_Name,Spec_SN, Unit ,LimitSpec_Min ,LimitSpec_Max}, 6, lines);");
                streamWriter.WriteLine("                Draw_Datas({40,13,8,6,10,11}, {\"----------------------------------------\",\"-------------\",\"--------\",\"------\",\"----------\",\"-----------\"}, 6, 1);");
                streamWriter.WriteLine("            }");
                streamWriter.WriteLine("        }");
                streamWriter.WriteLine("    }");
                streamWriter.WriteLine("    inFile.close();");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Splits a copy of str with strtok, so str itself is unchanged. Any character in
                // delim separates tokens, and a run of delimiters counts as one, so empty fields
                // are dropped: "a,,b" gives two tokens.
                streamWriter.WriteLine("string split(string str, string delim, int mode) {");
                streamWriter.WriteLine("   vector<string> str_output;");
                streamWriter.WriteLine("   std::string a = str;");
                streamWriter.WriteLine("   int num_str=0;");
                streamWriter.WriteLine("   char *token=strtok(&a[0], delim.c_str());");
                streamWriter.WriteLine("   while (token != NULL)");
                streamWriter.WriteLine("   {");
                streamWriter.WriteLine("       str_output.push_back(token);");
                streamWriter.WriteLine("       num_str ++;");
                streamWriter.WriteLine("       token = strtok(NULL, delim.c_str());");
                streamWriter.WriteLine("   }");
                // The mode picks a token. Negative values count from the end: with "a,b,c" and
                // mode -1, the index becomes 2 and the result is "c". A value past the end is
                // clamped to the last token, and a value before the start is clamped to the first.
                // With no tokens at all the result is empty.
                streamWriter.WriteLine("   if (mode>=num_str)        {mode=num_str-1;}");
                streamWriter.WriteLine("   else if (mode<(-1*num_str)) {mode=0;}");
                streamWriter.WriteLine("   if (mode<0) {mode+=num_str;}");
                streamWriter.WriteLine("   return num_str == 0 ? \"\" : str_output[mode];");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Linear scan for the largest of the first size values. size must be at least 1,
                // because arr[0] is always read.
                streamWriter.WriteLine("double GetMax_value(double* arr,int size) {");
                streamWriter.WriteLine("  double temp = arr[0];");
                streamWriter.WriteLine("  for (int i = 1; i < size; i++){if (temp < arr[i])temp = arr[i];}");
                streamWriter.WriteLine("  return temp;");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // The same scan as GetMax_value with the comparison reversed.
                streamWriter.WriteLine("double GetMin_value(double* arr,int size) {");
                streamWriter.WriteLine("  double temp = arr[0];");
                streamWriter.WriteLine("  for (int i = 1; i < size; i++){if (temp > arr[i])temp = arr[i];}");
                streamWriter.WriteLine("  return temp;");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Shows a message box and aborts the test plan when the ID's length is not exactly
                // len. lot_id_check below does the same check with different wording.
                streamWriter.WriteLine("void wafer_id_check(char *wafer_id,int len){");
                streamWriter.WriteLine("   if (strlen(wafer_id)!= len){");
                streamWriter.WriteLine("       string error_info = \"The Wafer ID '\";");
                streamWriter.WriteLine("       error_info += wafer_id;");
                streamWriter.WriteLine("       error_info += \"' length is not \";");
                streamWriter.WriteLine("       error_info += to_string(len);");
                streamWriter.WriteLine("       error_info += \" !\\nplease Contact PTE and check it !!!\" ;");
                streamWriter.WriteLine("       MessageBoxA(NULL, error_info.c_str(), \"Error\" , MB_OK + 16);");
                streamWriter.WriteLine("       ABORT_TEST_PLN();");
                streamWriter.WriteLine("   }");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("void lot_id_check(char *lot_id,int len){");
                streamWriter.WriteLine("   if (strlen(lot_id)!= len){");
                streamWriter.WriteLine("       string error_info = \"The Lot ID '\";");
                streamWriter.WriteLine("       error_info += lot_id;");
                streamWriter.WriteLine("       error_info += \"' length is not \";");
                streamWriter.WriteLine("       error_info += to_string(len);");
                streamWriter.WriteLine("       error_info += \" !\\nplease Contact PTE and check it !!!\" ;");
                streamWriter.WriteLine("       MessageBoxA(NULL, error_info.c_str(), \"Error\" , MB_OK + 16);");
                streamWriter.WriteLine("       ABORT_TEST_PLN();");
                streamWriter.WriteLine("   }");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Splits the low len bits of data into 0/1 values in a static array, so each call
                // overwrites the previous result. A site_num of -1 prints a bare label, 0 or more
                // prints "SiteN, label", and -2 or less prints nothing; printed bits are grouped
                // in fours. len must not exceed 4096.
                streamWriter.WriteLine("int *Dec2Bin(int site_num, std:: string str_data, int data, int len, int mode){");
                streamWriter.WriteLine("  if(site_num == -1)  cout<< str_data;");
                streamWriter.WriteLine("  if(site_num >  -1)  cout<< \"Site\" << site_num << \", \" << str_data << \" \";");
                streamWriter.WriteLine("  int temp = data;");
                streamWriter.WriteLine("  static int bin_data[4096];");
                streamWriter.WriteLine("  for(int i=0;i<len;i++){");
                streamWriter.WriteLine("    if(site_num > -2 && i > 0 && i%4==0)cout<<\" \";");
                streamWriter.WriteLine("    temp = data;");
                // MSB mode puts the highest bit first and LSB mode puts bit 0 first. For data 1
                // with len 4, MSB gives 0,0,0,1 and LSB gives 1,0,0,0.
                streamWriter.WriteLine("    if(mode == MSB) bin_data[i] = (temp & int(pow(2, len-1-i))) >> (len-1-i);");
                streamWriter.WriteLine("    if(mode == LSB) bin_data[i] = (temp & int(pow(2, i      ))) >> i        ;");
                streamWriter.WriteLine("    if(site_num > -2) cout<< bin_data[i];");
                streamWriter.WriteLine("  }");
                streamWriter.WriteLine("  if(site_num > -2 && mode == MSB) cout<< \" MSB\"<< endl;");
                streamWriter.WriteLine("  if(site_num > -2 && mode == LSB) cout<< \" LSB\"<< endl;");
                streamWriter.WriteLine("  return bin_data;");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("template<typename T>");
                // Formats value with operator<< and writes it as text under the section and key in
                // the ini file at ini_path. TestSpec_Fun_Std must run first so that ini_path names
                // the folder where the limits were found.
                streamWriter.WriteLine("void ini_wr(std::string title, std::string lable,const T& value){");
                streamWriter.WriteLine("   LPCSTR ini_file = ini_path.c_str();");
                streamWriter.WriteLine("   LPCTSTR dies_file = TEXT(ini_file);");
                streamWriter.WriteLine("   std::stringstream ss;");
                streamWriter.WriteLine("   ss <<value;");
                streamWriter.WriteLine("   std::string ctmp = ss.str();");
                streamWriter.WriteLine("   LPCSTR section = title.c_str();");
                streamWriter.WriteLine("   LPCSTR key = lable.c_str();");
                streamWriter.WriteLine("   LPCSTR value_str = ctmp.c_str();");
                streamWriter.WriteLine("   WritePrivateProfileString(TEXT(section), TEXT(key), TEXT(value_str), dies_file);");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Reads the key from the same ini file into a 255-byte buffer. A missing key or
                // file returns the literal text "Null", not an empty string.
                streamWriter.WriteLine("std::string ini_rd(std::string title, std::string lable){");
                streamWriter.WriteLine("   LPCSTR ini_file = ini_path.c_str();");
                streamWriter.WriteLine("   LPCTSTR dies_file = TEXT(ini_file);");
                streamWriter.WriteLine("   LPCSTR Section = title.c_str();");
                streamWriter.WriteLine("   LPCSTR key = lable.c_str();");
                streamWriter.WriteLine("   char buffer[255];");
                streamWriter.WriteLine("   GetPrivateProfileString(TEXT(Section), TEXT(key), \"Null\", buffer, 255, dies_file);");
                streamWriter.WriteLine("   std::string str(buffer);");
                streamWriter.WriteLine("   return str;");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                streamWriter.WriteLine("struct tm * current_time;");
                streamWriter.WriteLine("int Year, Month, Day_m, Day_w, Day_y, Week_m, Week_y, Hour, Minute;");
                // Refreshes the global date fields from the local clock. Month and Day_y are made
                // 1-based, while Day_w stays 0 for Sunday. Week_m and Week_y count weeks that
                // start on Sunday, with the days before the first Sunday as week 0. For example,
                // when the 1st is a Monday, the 10th is a Wednesday (wday 3), and Week_m is
                // (10+6-3)/7 = 1.
                streamWriter.WriteLine("void GetNowTime(){");
                streamWriter.WriteLine("    time(& now_time);");
                streamWriter.WriteLine("    current_time = localtime(& now_time);");
                streamWriter.WriteLine("    Year = current_time -> tm_year + 1900;");
                streamWriter.WriteLine("    Month = current_time -> tm_mon + 1;");
                streamWriter.WriteLine("    Day_m = current_time -> tm_mday;");
                streamWriter.WriteLine("    Day_w = current_time -> tm_wday;");
                streamWriter.WriteLine("    Day_y = current_time -> tm_yday + 1;");
                streamWriter.WriteLine("    Week_m = (current_time -> tm_mday + 6 - current_time -> tm_wday) / 7;");
                streamWriter.WriteLine("    Week_y = (current_time -> tm_yday + 7 - current_time -> tm_wday) / 7;");
                streamWriter.WriteLine("    Hour = current_time -> tm_hour;");
                streamWriter.WriteLine("    Minute = current_time -> tm_min;");
                streamWriter.WriteLine("}");
                streamWriter.WriteLine("");
                // Generated helper that deletes the header itself; the next run of this generator
                // writes it again only after another successful check.
                streamWriter.WriteLine("void release(){DeleteFile(\"C:/CRAFT/VT_TE_Function.h\");}");
                streamWriter.WriteLine("#endif");
                streamWriter.Close();
                // The finished header is marked Hidden, which is why the next run resets its
                // attributes before deleting it.
                NewLateBinding.LateSetComplex(NewLateBinding.LateGet(Interaction.CreateObject("Scripting.FileSystemObject"), null, "GetFile", new object[]
                {
                    "C:/CRAFT/VT_TE_Function.h"
                }, null, null, null), null, "Attributes", new object[]
                {
                    FileAttribute.Hidden
                }, null, null, false, true);
                return;
            }
            // Reached when the reply lacks either string. The message names the machine, and no
            // header exists at this point because the old one was already removed.
            Interaction.MsgBox(Tester_Name + "为非法机台，请确认 !!! ", MsgBoxStyle.Exclamation, "Error");
        }
        /// <summary>
        /// Set in Main from the machine name before the request is built.
        /// </summary>
        private static string Tester_Name;
    }
}
